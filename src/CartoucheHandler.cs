/*
 * Animates a dropped casing along two arcs and then hides it. DropCartouche stores the start,
 * target, power and facing and sets canJump. Each Update then advances the first arc over
 * dropTime. When that arc ends the object switches to touchGround for a smaller bounce over half
 * the time, plays the casing sound, and deactivates itself when the bounce ends.
 */
using UnityEngine;

public class CartoucheHandler : MonoBehaviour {

	private float dropTime;
	private float jumpPower = 35f;
	private Vector3 jumpStartPos;
	private Vector3 jumpEndPos;
	private Vector3 secondJumpEndPos;
	private float jumpHeight;
	private float jumpCurTime;
	private float jumpVerticalVelocity = 35f;
	private bool canJump = false;
	private bool touchGround = false;
	public AudioSource audio;
	public AudioClip cartoucheSound;
	private int isFaceRight;
	private float rotateSpeed = 350f;
	private float distance;
	// Update is called once per frame
	void Update () {
		WaitForInput ();
	}

	public void DropCartouche(float dropTime, float power, Vector3 dropPos, bool isFaceRight) {
		jumpStartPos = this.transform.position;
		this.dropTime = dropTime;
		jumpEndPos = dropPos;
		distance = Mathf.Abs (dropPos.x - transform.position.x);
		jumpPower = power;
		// Stored as +1 or -1 so it can scale both the spin axis and the bounce offset.
		this.isFaceRight = isFaceRight?1:-1;
		canJump =  true;
	}

	private void WaitForInput() {
		if (canJump) {
			DropByTranslate (dropTime);
			RotateBullet ();
		}
		if (touchGround) {
			DropByTranslate (dropTime/2);
			RotateBullet ();
		}
	}

	private void RotateBullet() {
		transform.Rotate (Vector3.forward*isFaceRight, rotateSpeed * Time.deltaTime, Space.Self);
	}

	private void DropByTranslate(float timeJump) {
		if (jumpCurTime < timeJump) {				
			float percentage = (jumpCurTime / timeJump);
			// Height is integrated before the velocity is updated. Velocity falls linearly from
			// jumpPower to -jumpPower, so the height rises and comes back near zero over the
			// straight horizontal lerp.
			jumpHeight += jumpVerticalVelocity * Time.deltaTime;
			jumpVerticalVelocity = Mathf.Lerp (jumpPower, -jumpPower, percentage);					
			Vector3 horizontalPos = Vector3.Lerp (jumpStartPos, jumpEndPos, percentage);					
			Vector3 calculatedHeightPos = horizontalPos + Vector3.up * jumpHeight;
			transform.Translate (calculatedHeightPos - transform.position, Space.World);
			jumpCurTime += Time.deltaTime;	
		}else {
			if (touchGround == false) {
				canJump = false;
				touchGround = true;
				jumpStartPos = transform.position;
				jumpEndPos = transform.position;
				// Bounce target: with distance 3 and isFaceRight 1, x ends 1 unit lower, and the
				// bounce uses a third of the power.
				jumpEndPos.x -= isFaceRight * (distance/3);
				jumpPower = jumpPower/3;
				if (SoundsManager.Instance.EnableSound) {
					audio.clip = cartoucheSound;
					audio.volume = 0.3f;
					audio.Play ();
				}
			}else {
				touchGround = false;
				gameObject.SetActive (false);
			}
			jumpHeight = 0;
			jumpCurTime = 0;
			jumpVerticalVelocity = this.jumpPower;
		}
	}
}
