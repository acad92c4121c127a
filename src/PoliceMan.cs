/*
 * Drives the player character: each frame it reads CFInput buttons and axes, moves the Rigidbody,
 * picks Spine animations and fires through a PolicemanGun, while tracking life, ammo and timed
 * shield and speed boosts. Start builds a weapon inventory from the PlayerPrefs keys Equip1 to
 * Equip3. bulletInventory is kept index-aligned with weaponInventory, and currentGunIndex selects
 * an entry in both. While alive, Update handles fire, smash, swap and boost countdowns; once Die
 * is set it runs the death sequence, which stops time and asks the UIManager to offer a reborn.
 * FixedUpdate moves and animates, and other scripts call Damage, ReBorn, IncreaseLife, RunShield,
 * RunSpeed and ReloadBullet.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Parse;
using Spine.Unity;

public class PoliceMan : MonoBehaviour {


	/// <summary>
	/// Reused per-step displacement; its z copies the vertical input so depth follows vertical
	/// motion.
	/// </summary>
	private Vector3		movement;
	private float 		moveSpeed = 2.8f;
	public bool 		isFaceRight;
	/// <summary>
	/// Copy of the y position, refreshed every FixedUpdate even after death.
	/// </summary>
	public float		deltaZ;

	private int 		shootTime;
	public PolicemanGun	gunController;
	/// <summary>
	/// Seconds since the last shot or smash, compared with gunController.coolDown for guns and with
	/// 0.7 for the stick.
	/// </summary>
	private float 		currentTimer;
	public GameObject 	damageBlood;
	/// <summary>
	/// True while a Blooding coroutine runs, so at most one blood effect spawns per 0.5 s.
	/// </summary>
	private bool		isBlooding;
	/// <summary>
	/// Set by Damage when life reaches zero and cleared by ReBorn; while set, input, movement and
	/// animation selection are skipped.
	/// </summary>
	public bool			Die;
	public float		lifeMax = 1f;
	public float		life;
	/// <summary>
	/// Makes RunDie start the death animation and game-over coroutine once per death.
	/// </summary>
	private bool		isDieFinish;

	public UnityEngine.UI.Slider	lifeProgressBar;
	public GameObject				replay;

	public SpriteRenderer test;

	public UIManager	uiManager;

	// player state
	private PLAYER_STATE		currentState;
	/// <summary>
	/// The weapon shown and animated; Smash sets it to STICK while currentGun keeps the selected
	/// gun to return to.
	/// </summary>
	public PLAYER_WEAPON		currentWeapon;
	public ANIMATION_STATE		animationState;
	private bool				isMoving;
	private bool				isFiring;

	public String 	fightAnimation = "ATTACK";
	public String 	dieAnimation = "DIE";
	public List<GameObject>	weaponList;

	/// <summary>
	/// Parallel lists: bulletInventory[i] holds the ammo of weaponInventory[i], and
	/// SetWeaponInventory fills both together.
	/// </summary>
	public List<PLAYER_WEAPON>	weaponInventory;
	public List<int>			bulletInventory;
	private PLAYER_WEAPON		currentGun;
	private int					currentGunIndex;

	public enum ANIMATION_STATE {
		Idle = 0,
		Fire = 1,
		Walk = 2,
		WalkFire = 3,
		Die = 4,
	}

	/// <summary>
	/// Coarse weapon class from GetAnimationByGun: GUN1 for the two M1911s, STICK for melee, GUN2
	/// for every other gun.
	/// </summary>
	private enum PLAYER_STATE {
		GUN1 = 0,
		STICK = 1,
		GUN2 = 2,
	}

	public enum PLAYER_WEAPON {
		STICK = 0,
		SILVER_M1911 = 1,
		GOLD_M1911 = 2,
		TAR_21 = 3,
		AK_47 = 4,
		RPG_7 = 5,
		M134 = 6,
		UZI = 7,
		M801 = 8,		
		HK461 = 9,
		ShootGun = 10,
	}

	// audio
	public AudioSource		audio;
	public AudioClip		hurtSfx;
	public AudioClip		dieSfx;
	public AudioClip		outOfBulletSfx;

	/// <summary>
	/// Its gunList, indexed by an Equip PlayerPrefs code, supplies starting and reload bullet
	/// counts.
	/// </summary>
	private GunInfo				gunInfo;

	// item
	private float				shieldTimer;
	/// <summary>
	/// Fraction of incoming damage removed while the shield runs; Damage takes damage * (1 -
	/// shielDelta).
	/// </summary>
	private float				shielDelta;
	private float				speedTimer;
	/// <summary>
	/// Extra speed fraction used in Move; 0.5 gives 1.5 times moveSpeed.
	/// </summary>
	private float				speedDelta;

	private CartoucheObjectPool	cartoucheObjectPool;
	private GameObject			blueDiamond;

	// spine animation
	[Header("Animation Spine")]
	private SkeletonAnimation 	skeletonAnimation;
	private string				idleAnimation = "1911G_idle";
	private string				walkAnimation = "1911G_walk";
	private float				walkSpeedAnimation = 2f;
	/// <summary>
	/// Last name passed to SetSkeletonAnimation; it prevents restarting the same loop and is the
	/// loop queued after one-shot fire animations.
	/// </summary>
	private string				currentAnimation = string.Empty;
	private MeshRenderer		meshRenderer;
	public BoxCollider			stickCollider;
	private BoxCollider			selfCollider;
	/// <summary>
	/// Enabled in place of selfCollider for 0.5 s after ReBorn.
	/// </summary>
	public BoxCollider			protectedZone;
	public GameObject			rebornExplosion;
	private bool				usingSpeed;
	private bool				usingShield;

	void Start() {

		gunInfo = new GunInfo();

		weaponInventory = new List<PLAYER_WEAPON>();		
		bulletInventory = new List<int>();

		currentGunIndex = 0;

		// Must run before the next line reads weaponInventory[0]; slot 0 is always SILVER_M1911,
		// so the list is never empty.
		SetWeaponInventory();

		currentGun = weaponInventory[0];
		currentWeapon = currentGun;

		// ShowGameOver sets timeScale to 0, so a reloaded level needs it back at 1.
		Time.timeScale = 1.0f;

		isFaceRight = true;
		shootTime = 0;
		currentTimer = 0f;
		currentState = GetAnimationByGun(currentWeapon);
		animationState = ANIMATION_STATE.Idle;

		isBlooding = false;

		Die = false;
		isDieFinish = false;

		life = lifeMax;
		lifeProgressBar.value = life/lifeMax;

		gunController.SetCoolDown();

		// SetWeaponInventory has filled bulletInventory afresh, in step with weaponInventory.
		uiManager.SetBulletTotal(bulletInventory[currentGunIndex]);
		uiManager.SetGunIcon(GetIndexByWeapon(currentGun));

		// set up speed and shield
		shielDelta = 0f;
		shieldTimer = 0f;
		speedDelta = 0f;
		speedTimer = 0f;

		cartoucheObjectPool = gameObject.GetComponent<CartoucheObjectPool>();
		// The prefab spawned later by InstantiateBlueDiamond.
		blueDiamond = (GameObject)Resources.Load("Prefabs/BlueDiamond");

		// animation spine
		skeletonAnimation = transform.GetComponentInChildren<SkeletonAnimation>();
		meshRenderer = transform.GetComponentInChildren<MeshRenderer>();
		selfCollider = GetComponent<BoxCollider>();

		// Runs only after skeletonAnimation and meshRenderer are found, because the animation
		// helpers use them.
		UpdateSkeletonAnimation();
	}
	
	void Update () {
		currentTimer += Time.deltaTime;

		// Input is read only while alive and unpaused; once ShowGameOver sets timeScale to 0, this
		// branch stops running.
		if (!Die && Time.timeScale > 0) {

			// Automatic guns fire while Fire1 is held, and the two M1911s, RPG_7 and ShootGun fire
			// once per press through the GetButtonDown branch; holding a single-shot gun past the
			// first frame falls to the else and clears isFiring.
			if (CFInput.GetButton("Fire1") 
				&& currentWeapon != PLAYER_WEAPON.GOLD_M1911 
				&& currentWeapon != PLAYER_WEAPON.SILVER_M1911 
				&& currentWeapon != PLAYER_WEAPON.RPG_7
				&& currentWeapon != PLAYER_WEAPON.ShootGun) {
				Shoot();
			} else if (CFInput.GetButtonDown("Fire1")) {				
				Shoot();
			} else {
				isFiring = false;
			}

			if (CFInput.GetButtonDown("Smash")) {	
				Smash();
			}			

			if (CFInput.GetButtonDown("SwapWeapon")) {
				ChangeWeapon();
			}

			// run time for shield
			if (usingShield) {
				// Counts down the 15 s set by RunShield; on the first frame at or below zero,
				// StopShield removes the bonus and refreshes the item UI.
				if (shieldTimer > 0) {
					shieldTimer -= Time.deltaTime;
				} else {
					StopShield();
				}
			}

			// run time for speed
			if (usingSpeed) {
				// Same countdown for the speed boost started by RunSpeed.
				if (speedTimer > 0) {
					speedTimer -= Time.deltaTime;
				} else {
					StopSpeed();
				}
			}						
		} else if (Die) {

			// Run GameOver
			RunDie();
		}
	}

	void FixedUpdate () {			
		float v = CFInput.GetAxis("Vertical");
		float h = CFInput.GetAxis("Horizontal");

		// When dead, neither movement nor animation is updated, but deltaZ is still refreshed.
		if (!Die) {
			Move(h, v);
			SetAnimation(h, v);
		}

		SetDeltaZ();
	}

	void Move (float h, float v) {		
		// Because z equals v, normalizing uses three components: h=1, v=1 gives about 0.577 on
		// each axis, while h=1, v=0 gives 1 on x.
		movement.Set(h, v, v);
		movement = movement.normalized * moveSpeed * (1.0f + speedDelta) * Time.deltaTime;
		// Snaps z to y before moving, so depth always matches vertical position.
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
		GetComponent<Rigidbody>().MovePosition (transform.position + movement);		

		// Lower on screen draws in front: y=1.234 gives -123, so sortingOrder becomes -122.
		int orderLayer = -Mathf.RoundToInt(transform.position.y * 100);
		meshRenderer.sortingOrder = orderLayer + 1;

		// Flips only when horizontal input points away from the facing; h of 0 keeps the current
		// facing.
		if ((h > 0 && !isFaceRight) || (h < 0 && isFaceRight)) {
			Flip();
		}
	}

	void SetAnimation(float h, float v) {
		// UpdateSkeletonAnimation runs every physics step either way, so its helpers are called
		// repeatedly; SetSkeletonAnimation's same-name check keeps loops from restarting.
		if (h != 0f || v != 0f) {
			isMoving = true;
			UpdateSkeletonAnimation();
		} else {
			isMoving = false;
			UpdateSkeletonAnimation();
		}
	}

	void Flip () {
		isFaceRight = !isFaceRight;
		
		// Negating the x scale mirrors the whole object, including child weapon sprites and the
		// skeleton.
		transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
	}

	void SetDeltaZ() {
		deltaZ = transform.position.y;
	}

	void SetSkeletonAnimation(String anim, bool loop, float timeScale) {
		// Applies only when the name changes, so timeScale and loop change only together with a
		// new name.
		if (currentAnimation != anim) {
			skeletonAnimation.timeScale = timeScale;
			skeletonAnimation.AnimationName = anim;
			skeletonAnimation.loop = loop;
			skeletonAnimation.Reset();
			currentAnimation = anim;
		}		
	}

	String GetNameAnimationWeapon(PLAYER_WEAPON weapon) {
		// Returns the Spine animation prefix that callers extend with a suffix, e.g. RPG_7 plus
		// "_fire" gives "RPG-7_fire".
		switch (weapon) {
			case PLAYER_WEAPON.GOLD_M1911: return "1911G";
			case PLAYER_WEAPON.SILVER_M1911: return "1911S";
			case PLAYER_WEAPON.AK_47: return "AK_47";
			case PLAYER_WEAPON.HK461: return "Hk461";
			case PLAYER_WEAPON.M134: return "M134";
			case PLAYER_WEAPON.M801: return "M901";
			case PLAYER_WEAPON.RPG_7: return "RPG-7"; 
			case PLAYER_WEAPON.ShootGun: return "Shootgun-Gold";
			case PLAYER_WEAPON.STICK: return "Stick";
			case PLAYER_WEAPON.TAR_21: return "Tar-21";
			case PLAYER_WEAPON.UZI: return "Uzi";						
		}
		// Any value outside the eleven listed members yields an empty prefix.
		return string.Empty;
	}

	void UpdateSkeletonAnimation() {
		
		if (Die) { // if die then run die animation
			
			// DieAnimation does not return early; the moving, firing and idle choice below still
			// runs afterwards.
			DieAnimation();
		}		
		
		if (isMoving) { // if it is moving before call move animation
			if (isFiring)
				WalkFireAnimation(); // check if run and firing
			else
				WalkAnimation();
		} else if (isFiring) { // check if firing
			FireAnimation();
		} else { // idle animation
			IdleAnimation();
		}
		
	}

	void DieAnimation() {
		string animation = GetNameAnimationWeapon(currentWeapon);		
		// Plays "<prefix>_die" once on track 0 through the state directly, leaving
		// currentAnimation unchanged.
		skeletonAnimation.state.SetAnimation(0, string.Format("{0}_die", animation), false);	
	}
	
	void IdleAnimation() {
		string animation = GetNameAnimationWeapon(currentWeapon);
				
		// With no animation set yet, the idle loop starts at once; otherwise the current
		// animation's length decides whether to wait first.
		if (string.IsNullOrEmpty(skeletonAnimation.AnimationName)) {
			SetSkeletonAnimation(string.Format("{0}_idle", animation), true, 1);
		} else {
			float duration = skeletonAnimation.skeleton.Data.FindAnimation(skeletonAnimation.AnimationName).duration;
			switch (skeletonAnimation.AnimationName) {
				case "1911G":
				case "1911S":
				case "Stick":
				case "Shootgun-Gold":
				case "RPG-7":
					// The listed names wait a quarter of the current animation's duration before
					// switching, e.g. 0.8 s gives a 0.2 s delay.
					duration *= 0.25f;
					StartCoroutine(WaitForAnimationIdle(animation, duration));
					break;
				default:
					SetSkeletonAnimation(string.Format("{0}_idle", animation), true, 1);
					break;
			}
		}		
	}
	
	IEnumerator WaitForAnimationIdle(string animation, float duration) {
		yield return new WaitForSeconds(duration);		
		SetSkeletonAnimation(string.Format("{0}_idle", animation), true, 1);
	}
	
	void WalkAnimation() {
		string animation = GetNameAnimationWeapon(currentWeapon);
				
		// Same scheme as IdleAnimation, but for the walk loop at walkSpeedAnimation (2).
		if (string.IsNullOrEmpty(skeletonAnimation.AnimationName)) {
			SetSkeletonAnimation(string.Format("{0}_walk", animation), true, walkSpeedAnimation);
		} else {
			float duration = skeletonAnimation.skeleton.Data.FindAnimation(skeletonAnimation.AnimationName).duration;
			switch (skeletonAnimation.AnimationName) {
				case "1911G":
				case "1911S":
				case "Stick":
				case "Shootgun-Gold":
				case "RPG-7":
					duration *= 0.25f;
					StartCoroutine(WaitForAnimationWalk(animation, duration));
					break;
				default:
					SetSkeletonAnimation(string.Format("{0}_walk", animation), true, walkSpeedAnimation);
					break;
			}
		}		
	}
	
	IEnumerator WaitForAnimationWalk(string animation, float duration) {
		yield return new WaitForSeconds(duration);		
		// The delayed path uses time scale 1.5 (2 - 0.5), while the immediate path uses 2.
		SetSkeletonAnimation(string.Format("{0}_walk", animation), true, walkSpeedAnimation - 0.5f);		
	}
	
	void WalkFireAnimation() {
		
		string animation = GetNameAnimationWeapon(currentWeapon);		

		// Single-shot weapons play "<prefix>_walk_fire" once at time scale 2 and queue
		// currentAnimation to loop after it ends.
		if (currentWeapon == PLAYER_WEAPON.GOLD_M1911
			|| currentWeapon == PLAYER_WEAPON.SILVER_M1911
			|| currentWeapon == PLAYER_WEAPON.ShootGun
			|| currentWeapon == PLAYER_WEAPON.RPG_7) {
			
			skeletonAnimation.timeScale = walkSpeedAnimation;
			skeletonAnimation.state.SetAnimation(0, string.Format("{0}_walk_fire", animation), false);
			skeletonAnimation.state.AddAnimation(0, currentAnimation, true, 0);
			
		} else if (currentWeapon == PLAYER_WEAPON.STICK) {
			
			skeletonAnimation.timeScale = walkSpeedAnimation;
			skeletonAnimation.state.SetAnimation(0, string.Format("{0}_walk_fire", animation), false);
			skeletonAnimation.state.AddAnimation(0, currentAnimation, true, 0);
			
			// With 0.6 the stick collider turns on after 0.06 s and stays on for 0.54 s.
			StartCoroutine(EnableStickCollider(0.6f));
			
		} else {
			
			// Automatic weapons loop walk-fire at 1.5 through SetSkeletonAnimation, which also
			// records it in currentAnimation.
			SetSkeletonAnimation(string.Format("{0}_walk_fire", animation), true, walkSpeedAnimation - 0.5f);						
			
		}

	}
	
	void FireAnimation() {
		
		string animation = GetNameAnimationWeapon(currentWeapon);
		// AK_47 uses the prefix "AK47" here, unlike the "AK_47" prefix in its other animations.
		if (currentWeapon == PLAYER_WEAPON.AK_47)
			animation = "AK47";
		// gold and silver 1911
		if (currentWeapon == PLAYER_WEAPON.GOLD_M1911
			|| currentWeapon == PLAYER_WEAPON.SILVER_M1911
			|| currentWeapon == PLAYER_WEAPON.ShootGun
			|| currentWeapon == PLAYER_WEAPON.RPG_7) {
			
			// Single-shot fire plays once at double speed and then returns to the queued
			// currentAnimation loop.
			skeletonAnimation.timeScale = 2;
			skeletonAnimation.state.SetAnimation(0, string.Format("{0}_fire", animation), false);
			skeletonAnimation.state.AddAnimation(0, currentAnimation, true, 0);
			
		} else if (currentWeapon == PLAYER_WEAPON.STICK) { // stick fight
			
			skeletonAnimation.timeScale = 3.5f;
			skeletonAnimation.state.SetAnimation(0, string.Format("{0}_fire", animation), false);
			skeletonAnimation.state.AddAnimation(0, currentAnimation, true, 0);
			
			// With 1.0 the stick collider turns on after 0.1 s and stays on for 0.9 s.
			StartCoroutine(EnableStickCollider(1.0f));
			
		} else {
				SetSkeletonAnimation(string.Format("{0}_fire", animation), true, 1.5f);		
		}		
	}
	
	IEnumerator EnableStickCollider(float duration) {
		// Splits the duration 10% / 90%: off for the first tenth, on for the rest, then off again.
		yield return new WaitForSeconds(duration * 0.1f);
		stickCollider.enabled = true;
		yield return new WaitForSeconds(duration * 0.9f);
		stickCollider.enabled = false;
	}
	
	void Shoot () {
		// In stick mode, Fire1 first switches back to currentGun without firing; the next press or
		// hold fires.
		if (currentState == PLAYER_STATE.STICK) {
			currentState = GetAnimationByGun(currentGun);
			currentWeapon = currentGun;
		} else if (currentTimer >= gunController.coolDown 
			&& bulletInventory[currentGunIndex] > 0) {
			// Firing needs currentTimer at or above coolDown and ammo in the current slot; each
			// shot uses one bullet and resets the timer.
			isFiring = true;
			bulletInventory[currentGunIndex] -= 1;
			uiManager.SetBulletTotal(bulletInventory[currentGunIndex]);
			
			currentTimer = 0;
			gunController.Shoot();
			
			UpdateSkeletonAnimation();
			
			// if gun is RPG-7 then not pop car
			if (currentGun != PLAYER_WEAPON.RPG_7) {
				DropCartouche();
			}
			
		} else if (bulletInventory[currentGunIndex] <= 0 
			&& SoundsManager.Instance.EnableSound) {
			// With the slot empty, the out-of-bullet clip plays only if sound is enabled; if ammo
			// remains but the cooldown is not met, nothing happens.
			audio.clip = outOfBulletSfx;
			audio.Play();
		}
	}

	void DropCartouche() {
		GameObject cartouche = cartoucheObjectPool.GetPoolObject();
		
		// When the pool returns null, no casing is dropped.
		if (cartouche == null)
			return;
		
		// The casing appears 0.4 to the facing side and 0.4 up, at z 0.
		if (isFaceRight) {
			cartouche.transform.position = new Vector3(transform.position.x + 0.4f, transform.position.y + 0.4f, 0f);
		} else {
			cartouche.transform.position = new Vector3(transform.position.x - 0.4f, transform.position.y + 0.4f, 0f);
		}
		
		cartouche.SetActive(true);
		
		// It lands on the side opposite the facing: when facing right, flipDir is -1, so it lands
		// 1.5 to 2.0 to the left and 0.75 below.
		int flipDir = isFaceRight ? -1 : 1;
		
		Vector3 dropPosition = new Vector3(transform.position.x + flipDir * UnityEngine.Random.Range(1.5f, 2.0f), transform.position.y - 0.75f, 0f);
		cartouche.GetComponent<CartoucheHandler>().DropCartouche(UnityEngine.Random.Range(1.0f, 1.5f), UnityEngine.Random.Range(4.0f, 6.5f), dropPosition, isFaceRight);
	}
	
	public void Damage (float damage) {
		// Only a living player loses life; damage 0.4 with shielDelta 0.5 removes 0.2, and life
		// may go below zero.
		if (life > 0) {

			uiManager.ShowBlooding();

			// decreasing life
			life -= (damage - shielDelta * damage);
			lifeProgressBar.value = life/lifeMax;

			if (SoundsManager.Instance.EnableSound) {
				audio.clip = hurtSfx;
				audio.Play();
			}
		}

		if (life <= 0 && !Die) {
			// Set once per death; the next Update sees Die and calls RunDie.
			Die = true;

			if (SoundsManager.Instance.EnableSound) {
				audio.clip = dieSfx;
				audio.Play();
			}
		}
		
		// Blood spawns on every hit, even when life is already zero, but at most once per 0.5 s.
		if (!isBlooding)
			StartCoroutine("Blooding");
	}
	
	IEnumerator Blooding () {
		isBlooding = true;
		Instantiate(damageBlood, transform.position, transform.rotation);
		yield return new WaitForSeconds(0.5f);
		isBlooding = false;
	}
	
	void Smash () {
		// The first press switches to the stick without attacking; later presses attack once 0.7 s
		// have passed since the last shot or smash.
		if (currentState != PLAYER_STATE.STICK) {
			currentState = PLAYER_STATE.STICK;
			currentWeapon = PLAYER_WEAPON.STICK;
			UpdateSkeletonAnimation();
		} else {
			if (currentTimer >= 0.7f) {
				currentTimer = 0;
				isFiring = true;
				UpdateSkeletonAnimation();
			}
		}
	}
	
	void RunDie () {
		// Update calls this every frame while Die is set; the flag limits the body to one run
		// until ReBorn clears it.
		if (!isDieFinish) {
			isDieFinish = true;
			UpdateSkeletonAnimation();
			StartCoroutine(ShowGameOver());
		}
	}

	public void ReBorn() {
		isDieFinish = false;
		Die = false;

		// IncreaseLife(1f) sets life to 2.
		IncreaseLife(1f);

		// active protected zone
		StartCoroutine(ActiveProtectedZone());

		isMoving = true;
		// Calls Move with a small nudge to refresh sorting order and to flip to face right if
		// facing left.
		Move(0.1f, 0.1f);

		Instantiate(rebornExplosion, transform.position, transform.rotation);

		UpdateSkeletonAnimation();
	}

	IEnumerator ActiveProtectedZone() {
		// Swaps selfCollider for protectedZone for 0.5 s of scaled time.
		selfCollider.enabled = false;
		protectedZone.enabled = true;

		yield return new WaitForSeconds(0.5f);

		protectedZone.enabled = false;
		selfCollider.enabled = true;
	}

	IEnumerator ShowGameOver () {
		// One second after death, pauses the game and shows the reborn suggestion.
		yield return new WaitForSeconds(1f);	
		Time.timeScale = 0;
		uiManager.ShowRebornSuggestion();
	}

	public void ReplayGame() {
		// Reloads the scene named "Level"; Start then resets timeScale to 1.
		Application.LoadLevel("Level");
	}

	PLAYER_STATE GetAnimationByGun(PLAYER_WEAPON weapon) {
		
		PLAYER_STATE state = PLAYER_STATE.STICK;
		
		if (weapon == PLAYER_WEAPON.GOLD_M1911
			|| weapon == PLAYER_WEAPON.SILVER_M1911) {
			
			state = PLAYER_STATE.GUN1;
		} else if (weapon == PLAYER_WEAPON.STICK) {
			state = PLAYER_STATE.STICK;
		} else {
			state = PLAYER_STATE.GUN2;
		}
		
		return state;
	}
	
	void SetGunByIndex(PLAYER_WEAPON weapon) {
		// Despite its name, this takes a weapon: it hides all weapons, then shows weaponList at
		// the weapon's enum value, so weaponList needs 11 entries in enum order; only the stick
		// also gets its collider enabled.
		switch (weapon) {
		case PLAYER_WEAPON.STICK:
			DeactiveWeapon();			
			weaponList[0].GetComponent<SpriteRenderer>().enabled = true;
			weaponList[0].GetComponent<BoxCollider>().enabled = true;
			break;
		case PLAYER_WEAPON.SILVER_M1911:
			DeactiveWeapon();			
			weaponList[1].GetComponent<SpriteRenderer>().enabled = true;
			break;
		case PLAYER_WEAPON.GOLD_M1911:
			DeactiveWeapon();
			weaponList[2].GetComponent<SpriteRenderer>().enabled = true;
			break;
		case PLAYER_WEAPON.TAR_21:
			DeactiveWeapon();			
			weaponList[3].GetComponent<SpriteRenderer>().enabled = true;
			break;
		case PLAYER_WEAPON.AK_47:
			DeactiveWeapon();			
			weaponList[4].GetComponent<SpriteRenderer>().enabled = true;
			break;
		case PLAYER_WEAPON.RPG_7:
			DeactiveWeapon();	
			weaponList[5].GetComponent<SpriteRenderer>().enabled = true;
			break;
		case PLAYER_WEAPON.M134:
			DeactiveWeapon();	
			weaponList[6].GetComponent<SpriteRenderer>().enabled = true;
			break;
		case PLAYER_WEAPON.UZI:
			DeactiveWeapon();	
			weaponList[7].GetComponent<SpriteRenderer>().enabled = true;
			break;
		case PLAYER_WEAPON.M801:
			DeactiveWeapon();	
			weaponList[8].GetComponent<SpriteRenderer>().enabled = true;
			break;
		case PLAYER_WEAPON.HK461:
			DeactiveWeapon();	
			weaponList[9].GetComponent<SpriteRenderer>().enabled = true;
			break;
		case PLAYER_WEAPON.ShootGun:
			DeactiveWeapon();	
			weaponList[10].GetComponent<SpriteRenderer>().enabled = true;
			break;
		}
		
	}
	
	PLAYER_WEAPON GetWeaponByIndex(int index) {
		PLAYER_WEAPON weapon = PLAYER_WEAPON.SILVER_M1911;
		
		// Reads the stored code for "Equip<index>", e.g. Equip2=7 gives AK_47; codes of 0 or
		// outside 1 to 9 give SILVER_M1911.
		int gun = PlayerPrefs.GetInt("Equip" + index.ToString());
		
		switch (gun) {
		case 1:
			weapon = PLAYER_WEAPON.GOLD_M1911;
			break;
		case 2:
			weapon = PLAYER_WEAPON.HK461;
			break;
		case 3:
			weapon = PLAYER_WEAPON.UZI;
			break;
		case 4:
			weapon = PLAYER_WEAPON.TAR_21;
			break;
		case 5:
			weapon = PLAYER_WEAPON.M801;
			break;
		case 6:
			weapon = PLAYER_WEAPON.RPG_7;
			break;
		case 7:
			weapon = PLAYER_WEAPON.AK_47;
			break;
		case 8:
			weapon = PLAYER_WEAPON.M134;
			break;
		case 9:
			weapon = PLAYER_WEAPON.ShootGun;
			break;
		}
		
		return weapon;
	}
	
	public int GetIndexByWeapon(PLAYER_WEAPON weapon) {
		
		// Inverse of GetWeaponByIndex's code table, used as the gun icon index; STICK falls back
		// to 0, like SILVER_M1911.
		int index = 0;
		
		switch (weapon) {
		case PLAYER_WEAPON.SILVER_M1911:				
			index = 0;
			break;
		case PLAYER_WEAPON.GOLD_M1911:
			index = 1;
			break;
		case PLAYER_WEAPON.TAR_21:
			index = 4;
			break;
		case PLAYER_WEAPON.AK_47:
			index = 7;
			break;
		case PLAYER_WEAPON.RPG_7:
			index = 6;
			break;
		case PLAYER_WEAPON.M134:
			index = 8;
			break;
		case PLAYER_WEAPON.UZI:
			index = 3;
			break;
		case PLAYER_WEAPON.M801:
			index = 5;
			break;
		case PLAYER_WEAPON.HK461:
			index = 2;
			break;
		case PLAYER_WEAPON.ShootGun:
			index = 9;
			break;
		}
		
		return index;
	}
	
	void DeactiveWeapon() {
		foreach(GameObject obj in weaponList) {
			obj.GetComponent<SpriteRenderer>().enabled = false;
			// Only weapons that have a BoxCollider get it disabled.
			if (obj.GetComponent<BoxCollider>() != null)
				obj.GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	void SetWeaponInventory() {
		// Slot 0 is always SILVER_M1911 with 60 bullets; each nonzero Equip1 to Equip3 appends its
		// weapon and gunList[code].bullet, so Equip1=0 and Equip2=7 gives [SILVER_M1911, AK_47].
		weaponInventory.Add(PLAYER_WEAPON.SILVER_M1911);
		bulletInventory.Add(60);

		if (PlayerPrefs.GetInt("Equip1") != 0) {
			weaponInventory.Add(GetWeaponByIndex(1));
			bulletInventory.Add(gunInfo.gunList[PlayerPrefs.GetInt("Equip1")].bullet);
		}
		
		if (PlayerPrefs.GetInt("Equip2") != 0) {
			weaponInventory.Add(GetWeaponByIndex(2));
			bulletInventory.Add(gunInfo.gunList[PlayerPrefs.GetInt("Equip2")].bullet);
		}
		
		if (PlayerPrefs.GetInt("Equip3") != 0) {
			weaponInventory.Add(GetWeaponByIndex(3));
			bulletInventory.Add(gunInfo.gunList[PlayerPrefs.GetInt("Equip3")].bullet);
		}
	}	

	public void ChangeWeapon() {
		currentGunIndex += 1;

		// Wraps around: with three weapons, index 2 goes back to 0.
		if (currentGunIndex == weaponInventory.Count)
			currentGunIndex = 0;
		
		uiManager.SetBulletTotal(bulletInventory[currentGunIndex]);
		
		currentGun = weaponInventory[currentGunIndex];
		uiManager.SetGunIcon(GetIndexByWeapon(currentGun));

		// Runs before currentWeapon is updated, so it still animates the previous weapon; the new
		// one shows on the next FixedUpdate.
		UpdateSkeletonAnimation();
		
		currentWeapon = currentGun;
		currentState = GetAnimationByGun(currentGun);

		gunController.SetCoolDown();

	}

	public void IncreaseLife(float _life) {
		// Only 1f and 0.5f are recognised: 1f sets life to 2, and 0.5f sets it to 2 when life is
		// at least 1, otherwise adds 0.5 (0.3 becomes 0.8).
		if (_life == 1f) { // gold
			life = 2f;
			lifeProgressBar.value = life/lifeMax;
		} else if (_life == 0.5f) { // half
			if (life >= 1f) {
				life = 2f;
			} else {
				life += _life;
			}

			lifeProgressBar.value = life/lifeMax;
		}

		// The item UI is refreshed for any value, even one that changes no life.
		uiManager.SetItemInventory();
	}

	public void RunShield(float _shield) {

		// A new call replaces the fraction and restarts the 15 s timer that Update counts down.
		shielDelta = _shield;
		shieldTimer = 15f;
		usingShield = true;
	}

	public void StopShield () {
		shielDelta = 0f;
		shieldTimer = 0f;
		usingShield = false;
		uiManager.SetItemInventory();
	}

	public void RunSpeed(float _speed) {

		// Like RunShield: replaces the bonus and restarts the 15 s countdown.
		speedDelta = _speed;
		speedTimer = 15f;
		usingSpeed = true;
	}
	
	public void StopSpeed () {
		speedDelta = 0f;
		speedTimer = 0f;
		usingSpeed = false;
		uiManager.SetItemInventory();
	}

	public void ReloadBullet(int _bullet) {

		// refill bullet
		bulletInventory[0] = bulletInventory[0] + 16 / _bullet;

		// slot follows Equip1 to Equip3 and skips zero codes in the same order as
		// SetWeaponInventory, so each increment lands on the matching bulletInventory entry; the
		// divisions are integer, e.g. 16 / 3 adds 5.
		int slot = 1;

		if (PlayerPrefs.GetInt("Equip1") != 0) {
			bulletInventory[slot] = bulletInventory[slot] + gunInfo.gunList[PlayerPrefs.GetInt("Equip1")].bullet / _bullet;
			slot++;
		}
		
		if (PlayerPrefs.GetInt("Equip2") != 0) {
			bulletInventory[slot] = bulletInventory[slot] + gunInfo.gunList[PlayerPrefs.GetInt("Equip2")].bullet / _bullet;
			slot++;
		}
		
		if (PlayerPrefs.GetInt("Equip3") != 0) {
			bulletInventory[slot] = bulletInventory[slot] + gunInfo.gunList[PlayerPrefs.GetInt("Equip3")].bullet / _bullet;
		}

		uiManager.SetBulletTotal(bulletInventory[currentGunIndex]);
		uiManager.SetItemInventory();

	}

	public void InstantiateBlueDiamond(Vector3 position, Quaternion rotation) {

		// Uses the prefab loaded in Start, so Start must have run first.
		Instantiate(blueDiamond, position, rotation);
	}
}
