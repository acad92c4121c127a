/*
 * Builds one level scene in code: shared prefabs (bomb, coin, effects), the camera, the UI, the
 * Policeman with his weapons and gun, the GameManager with its target, the zombie generator, three
 * map sections with crates, the pickups, and for Boss levels a boss with its summoned zombies.
 * Build wires references between these objects as it creates them, so the order matters: the bomb
 * before the zombies and rocket that carry it, the UI before the Policeman and pickups that report
 * to it, and the GameManager's itemTarget before the red diamonds counted from it.
 * RegisterResources separately registers the two prefabs that are loaded by Resources path.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level scenes Map{Street|Hospital|Cemetery|Police}{1|2|Boss}, built in code as the Unity editor
/// would have saved them, and the Resources assets the level scripts load by path.
/// Sizes and speeds: a bullet moves 25 units/s (0.5 a 0.02 s frame) with a 0.4-wide box, a zombie is
/// 1 wide, so a bullet cannot pass a zombie inside one frame; the rocket moves 20 units/s, 0.6 wide.
/// </summary>
public static class LevelScene
{
	// Three map sections, 94.4 units together, as MapGenerate assumes.
	const float SectionLength = 94.4f / 3f;
	/// <summary>
	/// The Policeman, crates and pickups stand on this line; their boxes are centred at half their
	/// height so their bottoms sit on it.
	/// </summary>
	const float GroundY = -2f;
	/// <summary>
	/// Local height of the weapons, muzzles and flash parent above the Policeman's origin, inside
	/// his 2-tall body box.
	/// </summary>
	const float GunHeight = 1.1f;
	const float BulletSpeed = 25f;

	/// <summary>
	/// The order gives each area its index for the gift choice: Street 0, Hospital 1, Cemetery 2,
	/// Police 3.
	/// </summary>
	static readonly string[] areas = { "Street", "Hospital", "Cemetery", "Police" };

	public static void RegisterResources()
	{
		// Built as a hierarchy first, then made a prefab; the icon and the +0 label are its
		// children.
		GameObject bonusCoin = global::Build.Obj("Bonus Coin");
		global::Build.Image("icon", bonusCoin, "UI/bonus-coin");
		global::Build.Text("Text", bonusCoin, "+0");
		Host.RegisterResource("Prefabs/Bonus Coin", global::Build.Prefab(bonusCoin));
		Host.RegisterResource("Prefabs/BlueDiamond", BlueDiamondPrefab());
	}

	// The gem the Policeman drops for a boss (Resources "Prefabs/BlueDiamond") and the bosses' gemItem.
	static GameObject BlueDiamondPrefab()
	{
		GameObject go = global::Build.Obj("BlueDiamond");
		BlueDiamond diamond = go.AddComponent<BlueDiamond>();
		diamond.sprite = Draw(go, "Items/blue-diamond");
		global::Build.Box(go, 0.6f, 0.6f, 0.3f);
		return global::Build.Prefab(go);
	}

	public static void Build(string area, string kind)
	{
		int areaIndex = System.Array.IndexOf(areas, area);
		// Maps "1" to 0, "2" to 1 and anything else, such as "Boss", to 2.
		int kindIndex = kind == "1" ? 0 : kind == "2" ? 1 : 2;
		bool boss = kind == "Boss";

		// Prefabs shared by several scripts.
		GameObject bomb = global::Build.Obj("bomb");
		bomb.tag = "Bomb";
		bomb.AddComponent<Bomb>();
		// A 3 × 3 box centred 0.5 up, so it reaches from 1 below to 2 above the bomb's origin.
		global::Build.Box(bomb, 3f, 3f, 0.5f);
		Draw(bomb, "Effects/bomb");
		global::Build.Prefab(bomb);

		GameObject coinItem = global::Build.Obj("coinItem");
		coinItem.AddComponent<Coin>().sprite = Draw(coinItem, "Items/coin");
		global::Build.Box(coinItem, 0.6f, 0.6f, 0.3f);
		global::Build.Prefab(coinItem);

		GameObject explosion = Effect("explosion", "Effects/explosion");
		GameObject damageBlood = Effect("damageBlood", "Effects/damage-blood");

		// Main Camera
		GameObject cameraObj = global::Build.Obj("Main Camera", null, 0f, -1f, -100f);
		cameraObj.tag = "MainCamera";
		Camera camera = cameraObj.AddComponent<Camera>();
		ROTD_CameraController cameraController = cameraObj.AddComponent<ROTD_CameraController>();
		cameraController.mainCamera = camera;
		cameraController.cameraFollowSpeed = 0.1f;
		// x follows freely; y stays between -1 and 0.
		cameraController.cameraBounds = new Rect(-10000f, -1f, 20000f, 1f);

		// UIManager and the on-screen controls
		UIManager ui = BuildUI(out Slider lifeProgressBar, out GameObject replay, out Text giftText);
		global::Build.Obj("CF-Stick-And-4-Buttons");

		// Policeman
		PoliceMan policeman = BuildPoliceman(ui, lifeProgressBar, replay, damageBlood, bomb);
		// The camera follows the Policeman, who is built only after the UI because he takes its
		// slider, replay button and UIManager.
		cameraController.cameraFollow = policeman.transform;
		ui.policeman = policeman;

		// GameManager and the goal
		GameManager gameManager = global::Build.Obj<GameManager>("GameManager");
		gameManager.uiManager = ui;
		gameManager.giftText = giftText;
		ui.gameManager = gameManager;
		// Level 1 gets a kill target of 10, level 2 an item target of 3, and a Boss level neither.
		if (kind == "1")
			gameManager.killTarget = 10;
		else if (kind == "2")
			gameManager.itemTarget = 3;

		// ZoombieGenerate: plain, bomb and knife zombies
		ZoombieGenerate generate = global::Build.Obj<ZoombieGenerate>("ZoombieGenerate");
		// Each entry is a prefab from Zombie; only the bomb zombies get the bomb prefab, and the
		// knife zombie deals 0.2 damage against the others' 0.1.
		generate.ZoombieList = new[] {
			Zombie("ZoombieList0", "Zombies/zombie-a", 1f, 0.1f, null),
			Zombie("ZoombieList1", "Zombies/zombie-b", 1.2f, 0.1f, null),
		};
		generate.ZoombieBombList = new[] {
			Zombie("ZoombieBombList0", "Zombies/zombie-bomb-a", 1.2f, 0.1f, bomb),
			Zombie("ZoombieBombList1", "Zombies/zombie-bomb-b", 1.4f, 0.1f, bomb),
		};
		generate.ZoombieKnifeList = new[] {
			Zombie("ZoombieKnifeList0", "Zombies/zombie-knife", 1f, 0.2f, null),
		};
		generate.ZoomBieTotalMax = 4;
		generate.distance = 8f;

		// MapGenerate: three sections, each ending in an EndLevel, with crates and an ItemGenerate
		GameObject woodBox = global::Build.Prefab(Crate("woodBox", null, 0f, 0f, coinItem, explosion));
		MapGenerate mapGenerate = global::Build.Obj<MapGenerate>("MapGenerate");
		GameObject[] maps = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// A section spans half its length either side of its root, so the Policeman starts in
			// the middle of the first one.
			GameObject section = global::Build.Obj("Section" + (i + 1), null, i * SectionLength);
			// EndLevel sits at the section's right end: SectionLength / 2 - 0.5 ≈ 15.23, so its
			// 1-wide box spans about 14.73 to 15.73 of the 15.73 half-length; section 2's end is
			// at about 31.47 + 15.23 = 46.70 in the world.
			EndLevel endLevel = global::Build.Obj<EndLevel>("map" + (i + 1), section, SectionLength / 2f - 0.5f, GroundY);
			global::Build.Box(endLevel.gameObject, 1f, 8f);
			// The two crates of each section, held by its EndLevel, stand 4 and 11 units right of
			// the section's centre, the second 0.5 higher.
			endLevel.items = new[] {
				Crate("items0", section, 4f, GroundY, coinItem, explosion).GetComponent<ItemLevel>(),
				Crate("items1", section, 11f, GroundY + 0.5f, coinItem, explosion).GetComponent<ItemLevel>(),
			};
			global::Build.Obj<ItemGenerate>("ItemGenerate", section, 8f, GroundY).woodBox = woodBox;
			maps[i] = endLevel.gameObject;
		}
		// MapGenerate gets the EndLevel objects, not the section roots; each section root is their
		// parent.
		mapGenerate.map1 = maps[0];
		mapGenerate.map2 = maps[1];
		mapGenerate.map3 = maps[2];

		// Pickups along the road ahead
		float[] coinX = { 2.5f, 3.5f, 13f, 14f, 15f };
		for (int i = 0; i < coinX.Length; i++)
		{
			GameObject coin = Pickup("Coin" + i, coinX[i], GroundY, "Items/coin");
			Coin script = coin.AddComponent<Coin>();
			// Pickup added the SpriteRenderer, so GetComponent finds the picture the script is to
			// show.
			script.sprite = coin.GetComponent<SpriteRenderer>();
			script.uiManager = ui;
		}
		float[] gemX = { 7f, 17f };
		for (int i = 0; i < gemX.Length; i++)
		{
			GameObject gem = Pickup("BlueDiamond" + i, gemX[i], GroundY + 0.4f, "Items/blue-diamond");
			BlueDiamond script = gem.AddComponent<BlueDiamond>();
			script.sprite = gem.GetComponent<SpriteRenderer>();
			script.uiManager = ui;
		}
		GameObject gift = Pickup("Gift", 20f, GroundY, "Items/gift");
		Gift giftScript = gift.AddComponent<Gift>();
		giftScript.sprite = gift.GetComponent<SpriteRenderer>();
		// Picks one of 8 gifts from area and level: Hospital level 2 gives (1·3 + 1) % 8 = 4,
		// Police Boss gives (3·3 + 2) % 8 = 3.
		giftScript.giftIndex = (areaIndex * 3 + kindIndex) % 8;

		// Red diamonds: the goal of the second level away from the Street
		if (kind == "2" && area != "Street")
		{
			// Counts from itemTarget, set to 3 above for level 2, so three diamonds are laid out
			// at x 6, 12 and 18 with y -2, -1.7 and -2, every odd one 0.3 higher.
			for (int i = 0; i < gameManager.itemTarget; i++)
			{
				GameObject red = Pickup("RedDiamond" + i, 6f + 6f * i, GroundY + 0.3f * (i % 2), "Items/red-diamond");
				RedDiamond script = red.AddComponent<RedDiamond>();
				script.sprite = red.GetComponent<SpriteRenderer>();
				script.uiManager = ui;
			}
		}

		if (boss)
			BuildBoss(area, generate, coinItem, damageBlood);
	}

	/// <summary>
	/// Makes the UIManager and its panels, and returns through out parameters the three UI objects
	/// that the Policeman and GameManager take but UIManager itself does not hold.
	/// </summary>
	static UIManager BuildUI(out Slider lifeProgressBar, out GameObject replay, out Text giftText)
	{
		UIManager ui = global::Build.Obj<UIManager>("UIManager");
		GameObject root = ui.gameObject;

		ui.levelFail = global::Build.Obj("levelFail", root);
		ui.coinEarnTextFail = global::Build.Text("coinEarnTextFail", ui.levelFail, "0");
		ui.gemEarnTextFail = global::Build.Text("gemEarnTextFail", ui.levelFail, "0");
		ui.zoombiesKilledTextFail = global::Build.Text("zoombiesKilledTextFail", ui.levelFail, "0");
		replay = global::Build.Obj("replay", ui.levelFail);
		replay.AddComponent<Button>();
		// The replay button is a child of the fail panel, so it is visible only while that panel
		// is active.
		replay.AddComponent<Image>().sprite = global::Build.Sprite("UI/replay");

		ui.levelClear = global::Build.Obj("levelClear", root);
		ui.coinEarnTextClear = global::Build.Text("coinEarnTextClear", ui.levelClear, "0");
		ui.gemEarnTextClear = global::Build.Text("gemEarnTextClear", ui.levelClear, "0");
		ui.zoombiesKilledTextClear = global::Build.Text("zoombiesKilledTextClear", ui.levelClear, "0");

		ui.pauseObj = global::Build.Obj("pauseObj", root);
		ui.saveMe = global::Build.Obj("saveMe", root);
		ui.saveMeWithGem = global::Build.Obj("saveMeWithGem", ui.saveMe);
		ui.saveMeWithVideo = global::Build.Obj("saveMeWithVideo", ui.saveMe);
		ui.blooding = global::Build.Image("blooding", root, "UI/blooding").gameObject;

		// Starts on the first sprite of iconList below, the same cached Sprite because both ask
		// Build for "UI/gun-icon0"; humanIcon likewise shares logoHumanList[0].
		ui.gunIcon = global::Build.Image("gunIcon", root, "UI/gun-icon0");
		ui.humanIcon = global::Build.Image("humanIcon", root, "UI/human-logo0");
		ui.iconList = global::Build.Sprites("UI/gun-icon", 10);
		ui.iconItemList = global::Build.Sprites("UI/item-icon", 8);
		ui.logoHumanList = global::Build.Sprites("UI/human-logo", 3);
		ui.bulletTotal = global::Build.Text("bulletTotal", root, "0");
		ui.coinTotal = global::Build.Text("coinTotal", root, "0");
		ui.gemsTotal = global::Build.Text("gemsTotal", root, "0");
		// Three item slots, each with an icon, an overlay and a count: iconItem0–2,
		// itemOverLay0–2, itemTotal0–2.
		ui.iconItem = global::Build.Images("iconItem", root, 3);
		ui.itemOverLay = global::Build.Images("itemOverLay", root, 3);
		ui.itemTotal = global::Build.Texts("itemTotal", root, 3);
		lifeProgressBar = global::Build.Obj<Slider>("lifeProgressBar", root);
		lifeProgressBar.value = 1f;
		giftText = global::Build.Text("giftText", root);

		// Hidden only after their children are made; the children stay active themselves and show
		// once a panel is switched on.
		foreach (GameObject panel in new[] { ui.levelFail, ui.levelClear, ui.pauseObj, ui.saveMe, ui.blooding, giftText.gameObject })
			panel.SetActive(false);
		return ui;
	}

	static PoliceMan BuildPoliceman(UIManager ui, Slider lifeProgressBar, GameObject replay, GameObject damageBlood, GameObject bomb)
	{
		// Feet on the ground at y -2; z is set equal to y, as Pickup and BuildBoss also do.
		GameObject go = global::Build.Obj("Policeman", null, 0f, GroundY, GroundY);
		go.tag = "Policeman";
		// The body first, so GetComponent<BoxCollider>() finds it.
		global::Build.Box(go, 1f, 2f, 1f);
		PoliceMan policeman = go.AddComponent<PoliceMan>();
		go.AddComponent<Rigidbody>();
		policeman.audio = go.AddComponent<AudioSource>();
		policeman.hurtSfx = global::Build.Clip("Sounds/Sound/policeman-hurt");
		policeman.dieSfx = global::Build.Clip("Sounds/Sound/policeman-die");
		policeman.outOfBulletSfx = global::Build.Clip("Sounds/Sound/out-of-bullet");
		policeman.uiManager = ui;
		policeman.lifeProgressBar = lifeProgressBar;
		policeman.replay = replay;
		policeman.damageBlood = damageBlood;
		policeman.rebornExplosion = Effect("rebornExplosion", "Effects/reborn-explosion");
		policeman.bulletInventory = new List<int>();

		GameObject cartouche = global::Build.Obj("cartouche");
		CartoucheHandler handler = cartouche.AddComponent<CartoucheHandler>();
		handler.audio = cartouche.AddComponent<AudioSource>();
		handler.cartoucheSound = global::Build.Clip("Sounds/Sound/cartouche-drop");
		Draw(cartouche, "Effects/cartouche");
		// The cartouche, with its drop sound and picture, becomes the prefab that the pool on the
		// Policeman's body is given, with an amount of 15.
		CartoucheObjectPool pool = go.AddComponent<CartoucheObjectPool>();
		pool.cartouche = global::Build.Prefab(cartouche);
		pool.amount = 15;

		GameObject skeleton = global::Build.Obj("skeleton", go);
		skeleton.AddComponent<SkeletonAnimation>();
		skeleton.AddComponent<MeshRenderer>();

		// The weapons in PLAYER_WEAPON order; slot 0 is the stick, whose box hits only while a swing plays.
		policeman.weaponList = new List<GameObject>();
		// Eleven slots, 0 to 10, each picture named from the PLAYER_WEAPON value for its index;
		// only slot 1's picture starts visible.
		for (int i = 0; i <= 10; i++)
		{
			GameObject weapon = global::Build.Obj(i == 0 ? "stick" : "weaponList" + i, go, 0.4f, GunHeight);
			SpriteRenderer sprite = Draw(weapon, "Weapons/" + (PoliceMan.PLAYER_WEAPON)i);
			sprite.enabled = i == 1;
			policeman.weaponList.Add(weapon);
		}
		GameObject stick = policeman.weaponList[0];
		stick.tag = "Stick";
		// The stick is first placed like the guns, then moved 0.7 ahead at foot level; its 1.2 ×
		// 1.6 box, centred 1 up, covers about 0.1 to 1.3 ahead and 0.2 to 1.8 up.
		stick.transform.localPosition = new Vector3(0.7f, 0f, 0f);
		policeman.stickCollider = global::Build.Box(stick, 1.2f, 1.6f, 1f);
		policeman.stickCollider.enabled = false;

		// A 3 × 3 box on its own child, built disabled.
		policeman.protectedZone = global::Build.Box(global::Build.Obj("protectedZone", go), 3f, 3f, 1f);
		policeman.protectedZone.enabled = false;

		policeman.gunController = BuildGun(go, policeman, bomb);
		return policeman;
	}

	static PolicemanGun BuildGun(GameObject body, PoliceMan policeman, GameObject bomb)
	{
		// The gun controller is a child of the body at its origin, so the muzzle offsets below are
		// also offsets from the Policeman.
		PolicemanGun gun = global::Build.Obj<PolicemanGun>("gunController", body);
		gun.policeman = policeman;
		// Muzzles at the gun's height, close enough that a zombie standing on the Policeman is hit.
		gun.shootPosition1 = global::Build.Obj("shootPosition1", gun.gameObject, 0.6f, GunHeight).transform;
		gun.shootPosition2 = global::Build.Obj("shootPosition2", gun.gameObject, 0.7f, GunHeight).transform;
		gun.shootPosition3 = global::Build.Obj("shootPosition3", gun.gameObject, 0.7f, GunHeight).transform;

		// Pistol and rifle bullet: the Bullet and its line under one root.
		GameObject bulletObj1 = global::Build.Obj("bulletObj1");
		// Only this child is the Bullet, tagged and boxed; the mask and line are its siblings,
		// which the Bullet reaches through its two transform fields.
		GameObject bulletChild = global::Build.Obj("Bullet", bulletObj1);
		bulletChild.tag = "Bullet";
		Bullet bullet = bulletChild.AddComponent<Bullet>();
		bullet.moveSpeed = BulletSpeed;
		global::Build.Box(bulletChild, 0.4f, 0.2f);
		Draw(bulletChild, "Effects/bullet");
		GameObject mask = global::Build.Obj("bulletLineMask", bulletObj1);
		Draw(mask, "Effects/bullet-line-mask");
		GameObject line = global::Build.Obj("bulletLine", bulletObj1);
		Draw(line, "Effects/bullet-line");
		bullet.bulletLineMask = mask.transform;
		bullet.bulletLine = line.transform;
		gun.bulletObj1 = global::Build.Prefab(bulletObj1);

		// Shotgun bullet: the Bullet at the root.
		GameObject bulletObj2 = global::Build.Obj("bulletObj2");
		bulletObj2.tag = "Bullet";
		Bullet shot = bulletObj2.AddComponent<Bullet>();
		shot.moveSpeed = BulletSpeed;
		shot.isShotgunBullet = true;
		// A bigger box than the pistol bullet's 0.4 × 0.2, with the script on the root and no
		// line.
		global::Build.Box(bulletObj2, 0.6f, 0.6f);
		Draw(bulletObj2, "Effects/shotgun-bullet");
		gun.bulletObj2 = global::Build.Prefab(bulletObj2);

		GameObject rocket = global::Build.Obj("rocket");
		Rocket rocketScript = rocket.AddComponent<Rocket>();
		rocketScript.bomb = bomb;
		rocketScript.moveSpeed = 20f;
		global::Build.Box(rocket, 0.6f, 0.3f);
		Draw(rocket, "Effects/rocket");
		gun.rocket = global::Build.Prefab(rocket);

		// The muzzle flashes sit with the line under one parent that the gun moves to the muzzle.
		GameObject lineParent = global::Build.Obj("bulletLineParent", gun.gameObject, 0.6f, GunHeight);
		gun.bulletLine = global::Build.Obj("bulletLine", lineParent);
		gun.bulletEffect = global::Build.Obj("bulletEffect", lineParent);
		gun.shotgunEffect = global::Build.Obj("shotgunEffect", lineParent);
		foreach (GameObject flash in new[] { gun.bulletLine, gun.bulletEffect, gun.shotgunEffect })
			Draw(flash, "Effects/" + flash.name).enabled = false;
		return gun;
	}

	static void BuildBoss(string area, ZoombieGenerate generate, GameObject coinItem, GameObject damageBlood)
	{
		// Starts 7 units right of the Policeman and scaled 1.5, so its 1 × 1.6 box covers 1.5 ×
		// 2.4 in the world.
		GameObject go = global::Build.Obj("Boss", null, 7f, GroundY, GroundY);
		go.tag = "Zoombie";
		go.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		global::Build.Box(go, 1f, 1.6f, 1f);
		AudioSource audio = go.AddComponent<AudioSource>();
		AudioClip dieSfx = global::Build.Clip("Sounds/Sound/boss-die");

		GameObject skeleton = global::Build.Obj("skeleton", go);
		skeleton.AddComponent<SkeletonAnimation>();
		skeleton.AddComponent<MeshRenderer>();
		// Blood and life bar start inactive, 1 and 2 local units up, which the 1.5 scale makes 1.5
		// and 3 in the world.
		GameObject blood = global::Build.Off(global::Build.Obj("blood", go, 0f, 1f));
		Draw(blood, "Effects/boss-blood");
		GameObject lifeBarObj = global::Build.Off(global::Build.Obj("lifeBar", go, 0f, 2f));
		LifeBar lifeBar = lifeBarObj.AddComponent<LifeBar>();
		lifeBar.bar = global::Build.Image("bar", lifeBarObj, "UI/boss-life");
		GameObject bulletBlood = Effect("bulletBlood", "Effects/bullet-blood");

		// Three gift prefabs for the boss, with gift indexes 1, 3 and 6, built at the origin.
		int[] giftIndexes = { 1, 3, 6 };
		GameObject[] gifts = new GameObject[giftIndexes.Length];
		for (int i = 0; i < gifts.Length; i++)
		{
			gifts[i] = Pickup("gift" + i, 0f, 0f, "Items/gift");
			Gift gift = gifts[i].AddComponent<Gift>();
			gift.sprite = gifts[i].GetComponent<SpriteRenderer>();
			gift.giftIndex = giftIndexes[i];
			global::Build.Prefab(gifts[i]);
		}

		// The Cemetery gets the BladingBoss, the only kind given a gemItem; Street, Hospital and
		// Police get a FiringBoss typed by area, with its fire animator.
		if (area == "Cemetery")
		{
			BladingBoss boss = go.AddComponent<BladingBoss>();
			boss.moveSpeedMax = 0.5f;
			boss.life = 1f;
			boss.blood = blood;
			boss.bulletBlood = bulletBlood;
			boss.damageBlood = damageBlood;
			boss.lifeBar = lifeBar;
			boss.coinItem = coinItem;
			// This is the path RegisterResources stores the BlueDiamond prefab under.
			boss.gemItem = (GameObject)Resources.Load("Prefabs/BlueDiamond");
			boss.gift = gifts;
			boss.audio = audio;
			boss.dieSfx = dieSfx;
		}
		else
		{
			FiringBoss boss = go.AddComponent<FiringBoss>();
			boss.moveSpeedMax = 0.5f;
			boss.life = 1f;
			boss.blood = blood;
			boss.bulletBlood = bulletBlood;
			boss.damageBlood = damageBlood;
			boss.lifeBar = lifeBar;
			boss.coinItem = coinItem;
			boss.gift = gifts;
			boss.audio = audio;
			boss.dieSfx = dieSfx;
			// Any area other than Street and Hospital becomes Police here; the Cemetery never
			// reaches this branch.
			boss.bossType = area == "Street" ? FiringBoss.BossType.Street
				: area == "Hospital" ? FiringBoss.BossType.Hospital : FiringBoss.BossType.Police;
			boss.animatorFire = global::Build.Obj<Animator>("animatorFire", go, 0.8f, 1f);
			Draw(boss.animatorFire.gameObject, "Effects/boss-fire");
		}

		// The boss summons these at 0.7 and 0.4 life, both sides of the arena.
		ZombieSpawnerByBoss spawner = global::Build.Obj<ZombieSpawnerByBoss>("ZombieSpawnerByBoss");
		// Reuses the generator's two plain zombie prefabs and its knife zombie, in that order.
		spawner.zombies = new[] { generate.ZoombieList[0], generate.ZoombieList[1], generate.ZoombieKnifeList[0] };
		spawner.spawnPoints = new Transform[3];
		// Pairs of local x and y under the spawner, which stands at the origin: one point 8 to the
		// left, two at 12 and 13 to the right and lower.
		float[][] points = { new[] { -8f, -1.2f }, new[] { 12f, -2.4f }, new[] { 13f, -3.2f } };
		for (int i = 0; i < points.Length; i++)
			spawner.spawnPoints[i] = global::Build.Obj("spawnPoints" + i, spawner.gameObject, points[i][0], points[i][1]).transform;
	}

	/// <summary>
	/// Every zombie prefab has life 1, a 1-second attack cool-down and a 1 × 2 box standing on its
	/// origin; bomb is null for all but the bomb zombies.
	/// </summary>
	static GameObject Zombie(string name, string sprite, float speed, float damage, GameObject bomb)
	{
		GameObject go = global::Build.Obj(name);
		go.tag = "Zoombie";
		Zoombie zombie = go.AddComponent<Zoombie>();
		zombie.moveSpeed = speed;
		zombie.life = 1f;
		zombie.damage = damage;
		zombie.coolDownAttack = 1f;
		zombie.bomb = bomb;
		zombie.sprite = Draw(go, sprite);
		global::Build.Box(go, 1f, 2f, 1f);
		return global::Build.Prefab(go);
	}

	// A crate: ItemLevel, its box picture, a hidden life bar, a 1.2 × 1.2 box standing on the ground.
	static GameObject Crate(string name, GameObject parent, float x, float y, GameObject coinItem, GameObject explosion)
	{
		// With no parent, as for the woodBox prefab, x and y are world values; inside a section
		// they are offsets from its root.
		GameObject go = global::Build.Obj(name, parent, x, y);
		ItemLevel crate = go.AddComponent<ItemLevel>();
		crate.box = global::Build.Obj("box", go);
		crate.sprite = Draw(crate.box, "Items/wood-box");
		// The life bar waits inactive at 1.4 up, just above the 1.2-tall box.
		GameObject lifeBarObj = global::Build.Off(global::Build.Obj("lifeBar", go, 0f, 1.4f));
		crate.lifeBar = lifeBarObj.AddComponent<LifeBar>();
		crate.lifeBar.bar = global::Build.Image("bar", lifeBarObj, "UI/crate-life");
		crate.coinItem = coinItem;
		crate.explosion = explosion;
		global::Build.Box(go, 1.2f, 1.2f, 0.6f);
		return go;
	}

	static GameObject Pickup(string name, float x, float y, string sprite)
	{
		// The 0.6 × 0.6 box is centred 0.3 up so its bottom is at y, on the ground when y is
		// GroundY.
		GameObject go = global::Build.Obj(name, null, x, y, y);
		Draw(go, sprite);
		global::Build.Box(go, 0.6f, 0.6f, 0.3f);
		return go;
	}

	// A picture-only prefab: blood, explosions.
	static GameObject Effect(string name, string sprite)
	{
		GameObject go = global::Build.Obj(name);
		Draw(go, sprite);
		return global::Build.Prefab(go);
	}

	static SpriteRenderer Draw(GameObject go, string sprite)
	{
		// Every picture in this file goes through here, so two calls with one name share one
		// cached Sprite.
		SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
		renderer.sprite = global::Build.Sprite(sprite);
		return renderer;
	}
}
