/*
 * Short-lived hit zone that destroys itself 0.5 seconds after Start and deals 0.2 damage to each
 * Policeman-tagged collider entering it.
 */
using UnityEngine;
using System.Collections;

public class Bomb : MonoBehaviour {
	void Start () {
		StartCoroutine(LifeTime());
	}

	void Update () {
		
	}

	IEnumerator LifeTime() {
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
	void OnTriggerEnter (Collider col) {
		if(col.gameObject.tag == "Policeman") {
			col.gameObject.GetComponent<PoliceMan>().Damage(0.2f);
		}
	}
}
