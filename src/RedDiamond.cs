/*
 * A pickup that redraws its sprite ordering by height each frame; when a Policeman-tagged object
 * enters its trigger, it adds to GameManager's item count, plays a sound and deactivates.
 */
using UnityEngine;

public class RedDiamond : MonoBehaviour {

	public UIManager uiManager;
	public SpriteRenderer sprite;
	
	void Start () {
	}

	void Update () {
		int orderLayer = -Mathf.RoundToInt(transform.position.y * 100);
		sprite.sortingOrder = orderLayer + 10;
	}
	
	void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "Policeman") {
			GameManager.currentItemToDestroyOrCollect += 1;
			SoundsManager.Instance.PlayItemCollect();
			
			gameObject.SetActive(false);
		}
	}
}
