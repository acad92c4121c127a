using UnityEngine;

public class Utils : MonoBehaviour {
	public PoliceMan.PLAYER_WEAPON weapon;

	void Start () {
	
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Always returns an empty string.
	/// </summary>
	public static string GetNameGunByIndex() {
		string gun = string.Empty;

		return gun;
	}
}
