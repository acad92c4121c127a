/*
 * Component exposing a PoliceMan.PLAYER_WEAPON field; its static method returns string.Empty.
 */
using UnityEngine;

public class Utils : MonoBehaviour {
	public PoliceMan.PLAYER_WEAPON weapon;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public static string GetNameGunByIndex() {
		return string.Empty;
	}
}
