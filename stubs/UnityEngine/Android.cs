// Stand-in for the phone's Java side (AndroidJavaClass, AndroidJavaObject): calls are printed.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected readonly string className;

		public AndroidJavaObject(string className) { this.className = className; }

		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public void CallStatic(string methodName, params object[] args)
		{
			Console.WriteLine("[android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		public T GetStatic<T>(string fieldName)
		{
			// No Java field is read; this builds a new T named after the field.
			return (T)Activator.CreateInstance(typeof(T), className + "." + fieldName);
		}
	}
}
