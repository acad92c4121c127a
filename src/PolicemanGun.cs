/*
 * Fires the policeman's current weapon and shows a brief muzzle flash. Start loads gun data into
 * gunInfo, which GetDamage later indexes. Shoot picks the projectile prefab, muzzle point, flash
 * coroutine and sound by weapon, and passes on the facing direction. For every weapon except the
 * RPG it also passes the damage. SetCoolDown maps the weapon to a delay between shots.
 */
using UnityEngine;
using System.Collections;

public class PolicemanGun : MonoBehaviour {
    public Transform shootPosition1, shootPosition2, shootPosition3;
    public GameObject bulletObj1, bulletObj2, rocket, bulletLine, bulletEffect, shotgunEffect;
    public PoliceMan policeman;
    public float coolDown = 0.5f;
    private GunInfo gunInfo;



    // Use this for initialization
    void Start() {
        gunInfo = new GunInfo();
        gunInfo.LoadGun();
        // Replaces the inspector reference with its PoliceMan component, so the field must already
        // point at an object that has one.
        policeman = policeman.GetComponent<PoliceMan>();
    }

    /// <summary>
    /// Pistols fire bulletObj1 from shootPosition1, the RPG fires the rocket from shootPosition3,
    /// and the shotgun fires bulletObj2 from shootPosition3. Every other weapon fires bulletObj1
    /// from shootPosition2. Each projectile takes the policeman's z rather than the muzzle's.
    /// </summary>
    public void Shoot() {
        if (policeman.currentWeapon == PoliceMan.PLAYER_WEAPON.SILVER_M1911 
            || this.policeman.currentWeapon == PoliceMan.PLAYER_WEAPON.GOLD_M1911) {
            var bullet1 = (GameObject)Instantiate(bulletObj1, new Vector3(shootPosition1.position.x, 
                shootPosition1.position.y,
                policeman.gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));
			StartCoroutine(ShowBulletEffect(shootPosition1.position));
            // For this prefab Bullet is looked up in the children, while for the shotgun prefab it
            // is read from the root.
            bullet1.GetComponentInChildren<Bullet>().faceRight = policeman.isFaceRight;
            var damage = GetDamage();
            bullet1.GetComponentInChildren<Bullet>().SetDamage(damage);
            if (this.policeman.currentWeapon == PoliceMan.PLAYER_WEAPON.GOLD_M1911) {
                SoundsManager.Instance.PlayDAGun();
            } else {
                SoundsManager.Instance.PlayPistol();
            }
        } else if (this.policeman.currentWeapon == PoliceMan.PLAYER_WEAPON.RPG_7) {
            var bullet3 = (GameObject)Instantiate(rocket, new Vector3(shootPosition3.position.x,
                shootPosition3.position.y,
                policeman.gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));
            StartCoroutine(ShowBulletEffect(shootPosition3.position));
            // Rocket reads faceRight in its Start, which runs after this Instantiate call returns,
            // so setting it here still decides the rocket's direction and mirroring.
            bullet3.GetComponent<Rocket>().faceRight = policeman.isFaceRight;
            SoundsManager.Instance.PlayRPG();
        } else if (this.policeman.currentWeapon == PoliceMan.PLAYER_WEAPON.ShootGun) {
            var bullet2 = (GameObject)Instantiate(bulletObj2, new Vector3(shootPosition3.position.x,
                shootPosition3.position.y,
                policeman.gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));
            StartCoroutine(ShowShotgunEffect(shootPosition3.position));
            bullet2.GetComponent<Bullet>().faceRight = policeman.isFaceRight;
            var damage = GetDamage();
            bullet2.GetComponent<Bullet>().SetDamage(damage);
            SoundsManager.Instance.PlayShotGun();
        } else {
            var bullet1 = (GameObject)Instantiate(bulletObj1, new Vector3(shootPosition2.position.x,
                shootPosition2.position.y,
                policeman.gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));
            StartCoroutine(ShowBulletEffect(shootPosition2.position));
            bullet1.GetComponentInChildren<Bullet>().faceRight = policeman.isFaceRight;
            var damage = GetDamage();
            bullet1.GetComponentInChildren<Bullet>().SetDamage(damage);
            // Any weapon that reaches this branch and is not the UZI plays the AK47 sound.
            if (this.policeman.currentWeapon == PoliceMan.PLAYER_WEAPON.UZI) {
                SoundsManager.Instance.PlayUZILoop();
            } else {
                SoundsManager.Instance.PlayAK47Loop();
            }
        }
    }

    /// <summary>
    /// The RPG waits 1 second, the pistols and shotgun 0.5, and all others 0.1. It reads the
    /// current weapon, so coolDown only reflects a weapon change once this has run again.
    /// </summary>
    public void SetCoolDown() {
        if (policeman.currentWeapon == PoliceMan.PLAYER_WEAPON.RPG_7) {
            coolDown = 1.0f;
        } else if (policeman.currentWeapon == PoliceMan.PLAYER_WEAPON.SILVER_M1911 
            || this.policeman.currentWeapon == PoliceMan.PLAYER_WEAPON.GOLD_M1911
            || policeman.currentWeapon == PoliceMan.PLAYER_WEAPON.ShootGun) {
            coolDown = 0.5f;
        } else {
            coolDown = 0.1f;
        }
    }

    /// <summary>
    /// Damage is the Crit value of the gun at the index GetIndexByWeapon returns. That index must
    /// fall inside gunList.
    /// </summary>
    private float GetDamage() {
        int weaponInt = policeman.GetIndexByWeapon(policeman.currentWeapon);
        Gun gun = gunInfo.gunList[weaponInt];
        return gun.Crit;
    }

    /// <summary>
    /// Moves the parent of bulletLine to the muzzle, shows the flash sprite, then hides it after
    /// 0.01 seconds. Because WaitForSeconds resumes no earlier than a later frame, the flash stays
    /// visible for at least one frame.
    /// </summary>
    private IEnumerator ShowBulletEffect(Vector3 startPoint) {
        bulletLine.transform.parent.transform.position = new Vector3(startPoint.x, startPoint.y,
            policeman.gameObject.transform.position.z);
        bulletEffect.GetComponent<SpriteRenderer>().enabled = true;
        // Sorting order follows the policeman's height: y 1.234 gives -123, so characters lower on
        // screen draw in front.
        int orderY = -Mathf.RoundToInt(policeman.gameObject.transform.position.y * 100); 
        bulletEffect.GetComponent<SpriteRenderer>().sortingOrder = orderY;
        yield return new WaitForSeconds(0.01f);
        bulletEffect.GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// Same steps as ShowBulletEffect, but with the shotgun flash sprite.
    /// </summary>
    private IEnumerator ShowShotgunEffect(Vector3 startPoint) {
        bulletLine.transform.parent.transform.position = new Vector3(startPoint.x, startPoint.y,
            policeman.gameObject.transform.position.z);
        shotgunEffect.GetComponent<SpriteRenderer>().enabled = true;
        int orderY = -Mathf.RoundToInt(policeman.gameObject.transform.position.y * 100);
        shotgunEffect.GetComponent<SpriteRenderer>().sortingOrder = orderY;
        yield return new WaitForSeconds(0.01f);
        shotgunEffect.GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// Same pattern applied to the bulletLine sprite itself, which is also the object whose parent
    /// every effect moves.
    /// </summary>
    private IEnumerator ShowBulletLine(Vector3 startPoint) {
        bulletLine.transform.parent.transform.position = new Vector3(startPoint.x, startPoint.y,
            policeman.gameObject.transform.position.z);
        bulletLine.GetComponent<SpriteRenderer>().enabled = true;
        int orderY = -Mathf.RoundToInt(policeman.gameObject.transform.position.y * 100);
        bulletLine.GetComponent<SpriteRenderer>().sortingOrder = orderY;
        yield return new WaitForSeconds(0.01f);
        bulletLine.GetComponent<SpriteRenderer>().enabled = false;
    }
}
