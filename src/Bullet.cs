/*
 * Moves a projectile along X at moveSpeed units per second, to the right or left depending on
 * faceRight. It is destroyed when no camera sees it or when it hits a Zoombie-tagged trigger.
 * Non-shotgun bullets also carry a trail line and a mask under a shared parent, and destroying
 * them removes that whole parent. Shotgun bullets have no trail and destroy only themselves.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	public float moveSpeed = 100;
	private float offset;
	private float offsetBulletMask;
	public bool faceRight = true;
	public float damage;
	public Transform bulletLineMask;
	public Transform bulletLine;

	public bool isShotgunBullet;

	private Vector3 currenBulletMaskScale;
	private Vector3 currenBulletScale;

	void Start() {
		//set direct
		Vector3 theScale = transform.localScale;

    // Shotgun bullets have no bulletLineMask or bulletLine assigned, so those transforms are read
    // only for non-shotgun bullets.
    if (!isShotgunBullet) {
      currenBulletMaskScale = bulletLineMask.localScale;
		  currenBulletScale = bulletLine.localScale;
    }

		if (faceRight) {
			transform.localScale = theScale;
      if (!isShotgunBullet) {
        bulletLineMask.localScale = currenBulletMaskScale;
			  bulletLine.localScale = currenBulletScale;
      }
		}
		else {
			// Facing left negates the X scale of the bullet and of its trail and mask, which
			// mirrors the sprites.
			transform.localScale = new Vector3 (-theScale.x, theScale.y, theScale.z);
      if (!isShotgunBullet) {
        bulletLineMask.localScale = new Vector3 (-currenBulletMaskScale.x, currenBulletMaskScale.y, currenBulletMaskScale.z);
			  bulletLine.localScale = new Vector3 (-currenBulletScale.x, currenBulletScale.y, currenBulletScale.z);
      }
		}
	}
	
	// Update is called once per frame
	void Update () {
		//Set movement
		if(faceRight) {
			offset =  Time.deltaTime * moveSpeed;
			// The mask moves 20 units per second faster than the bullet. At moveSpeed 100 and a
			// deltaTime of 0.02, the mask moves 2.4 units against the bullet's 2, so the mask
			// pulls ahead and uncovers more of the trail.
			offsetBulletMask = Time.deltaTime * (moveSpeed + 20);
			
			transform.position = new Vector3(transform.position.x + offset, transform.position.y, transform.position.z);

      if (!isShotgunBullet) {
        bulletLineMask.position = new Vector3(bulletLineMask.position.x + offsetBulletMask, bulletLineMask.position.y, bulletLineMask.position.z);
      }
		}
		else {
			offset =  Time.deltaTime * moveSpeed;
			offsetBulletMask = Time.deltaTime * (moveSpeed + 20);
			
			transform.position = new Vector3(transform.position.x - offset, transform.position.y, transform.position.z);

      if (!isShotgunBullet) {
        bulletLineMask.position = new Vector3(bulletLineMask.position.x - offsetBulletMask, bulletLineMask.position.y, bulletLineMask.position.z);
      }
		}
	}

	void OnBecameInvisible() {
		if (!isShotgunBullet) {
		  Destroy(transform.parent.gameObject);
    } else {
      Destroy(gameObject);
    }
	}

	void OnTriggerEnter (Collider col) {
		// A zombie hit removes the bullet; the zombie reads the damage from this class.
		if(col.transform.tag == "Zoombie") {
			if (!isShotgunBullet) {
		    Destroy(transform.parent.gameObject);
      } else {
        Destroy(gameObject);
      }
		}
	}

	/// <summary>
	/// The damage value stays on the bullet, and the zombie reads it on contact.
	/// </summary>
	public void SetDamage(float _damage) {
		damage = _damage;
	}
}
