using UnityEngine;


/// <summary>
/// One reel strip item scrolls down at its slot's speed and wraps back to the top.
/// </summary>
public class SpinItem : MonoBehaviour {

	public bool canRun;
	public int slot;

	void Start () {
		canRun = false;
	}

	void FixedUpdate () {
		// Wraps from y -196 back by 264 (the strip's 8 items of 33), keeping any overshoot; the wrap
		// check runs even while stopped.
		if (transform.localPosition.y <= -196) {
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 264f, transform.localPosition.z);
		}

		if (canRun) {

			float deltaSpeed = 0f;

			// A slot value other than 1, 2 or 3 leaves the speed at 0, so the item does not move.
			if (slot == 1) {
				deltaSpeed = SpinManager.speed1 * Time.deltaTime;
			} else if (slot == 2) {
				deltaSpeed = SpinManager.speed2 * Time.deltaTime;
			} else if (slot == 3) {
				deltaSpeed = SpinManager.speed3 * Time.deltaTime;
			}

			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - deltaSpeed, transform.localPosition.z);
		}
	}
}
