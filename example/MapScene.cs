/*
 * Builds the map screen under a Canvas: the Map controller, its hidden shop and spin panels,
 * invite, reward, free-coin, daily-reward and loading panels, texts, area buttons and counters,
 * then a PushBehaviour at the root. Build makes the Shop and SpinManager first because their
 * objects become the Map's ShopObj and SpinObj, and each helper hands back the script it made so
 * Build can wire it. The shop's weapon and item tabs share one pair of coin and gem texts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Map scene: the map screen with its shop, spin, invite, reward, free-coin, daily-reward and
/// loading panels, and the push handler. Every object made for a script's field is named after that
/// field (arrays: the field's name and the index). The engine wakes the scripts after this returns.
/// </summary>
public static class MapScene
{
	public static void Build()
	{
		GameObject canvas = global::Build.Obj("Canvas");

		// Made before the panels because the Shop and SpinManager take it as their mapController.
		Map map = global::Build.Obj<Map>("Map", canvas);
		Shop shop = BuildShop(canvas, map);
		SpinManager spin = BuildSpin(canvas, map);

		map.ShopObj = shop.gameObject;
		map.SpinObj = spin.gameObject;
		// Panels are built hidden through Off; their children, like the four percentFriendTotal
		// texts, stay active themselves.
		map.InviteObj = global::Build.Off(global::Build.Obj("InviteObj", canvas));
		map.percentFriendTotal = global::Build.Texts("percentFriendTotal", map.InviteObj, 4);
		map.RewardObj = global::Build.Off(global::Build.Obj("RewardObj", canvas));
		map.FreeCoinObj = global::Build.Off(global::Build.Obj("FreeCoinObj", canvas));

		map.coinText = global::Build.Text("coinText", canvas);
		map.gemsText = global::Build.Text("gemsText", canvas);
		map.testText = global::Build.Text("testText", canvas);

		map.LoadingPanel = global::Build.Off(global::Build.Obj("LoadingPanel", canvas));
		map.loadingProgressBar = global::Build.Image("loadingProgressBar", map.LoadingPanel);
		map.levelTips = global::Build.Text("levelTips", map.LoadingPanel);

		map.RewarDaily = global::Build.Off(global::Build.Obj("RewarDaily", canvas));
		// Five lights, RewardLight0 to RewardLight4, each switched off one by one inside the
		// already hidden panel, so they stay off when the panel opens.
		map.RewardLight = global::Build.Objs("RewardLight", map.RewarDaily, 5);
		foreach (GameObject light in map.RewardLight)
			light.SetActive(false);
		map.day = global::Build.Text("day", map.RewarDaily);
		map.getRewardButton = global::Build.Image("getRewardButton", map.RewarDaily).gameObject;

		// Area buttons are Images with no sprite; the seven quest pictures are separate sprites
		// named quest0 to quest6.
		map.btnStreet = global::Build.Image("btnStreet", canvas);
		map.btnHospital = global::Build.Image("btnHospital", canvas);
		map.btnCemetery = global::Build.Image("btnCemetery", canvas);
		map.btnPolice = global::Build.Image("btnPolice", canvas);
		map.questImageList = global::Build.Sprites("quest", 7);

		map.rewardNumberObj = global::Build.Obj("rewardNumberObj", canvas);
		map.rewardNumber = global::Build.Text("rewardNumber", map.rewardNumberObj);
		map.freeCoinNumberObj = global::Build.Obj("freeCoinNumberObj", canvas);
		map.freeCoinNumber = global::Build.Text("freeCoinNumber", map.freeCoinNumberObj);
		map.spinNumberObj = global::Build.Obj("spinNumberObj", canvas);
		map.spinNumberObj.AddComponent<UIPingPongMove>();
		map.spinNumber = global::Build.Text("spinNumber", map.spinNumberObj);
		// Unlike the other counters, this one gets no text child.
		map.freeWatchNumberObj = global::Build.Obj("freeWatchNumberObj", canvas);

		// No parent: the push handler sits beside the Canvas, not inside it.
		global::Build.Obj<PushBehaviour>("PushBehaviour");
	}

	static Shop BuildShop(GameObject canvas, Map map)
	{
		GameObject shopObj = global::Build.Off(global::Build.Obj("ShopObj", canvas));
		Shop shop = shopObj.AddComponent<Shop>();
		shop.ShopObj = shopObj;
		shop.mapController = map;

		shop.CharacterImage = global::Build.Image("CharacterImage", shopObj);
		shop.WeaponImage = global::Build.Image("WeaponImage", shopObj);
		shop.BuyCoinImage = global::Build.Image("BuyCoinImage", shopObj);
		shop.ItemImage = global::Build.Image("ItemImage", shopObj);

		// Its own AudioSource child, not started on wake, for the click clip.
		shop.audioShop = global::Build.Obj<AudioSource>("audioShop", shopObj);
		shop.audioShop.playOnAwake = false;
		shop.clickUIClip = global::Build.Clip("Sounds/Sound/ui-click128");

		// One wallet in the shop's header, shown by both the weapon and the item tab.
		Text coins = global::Build.Text("coinsTotal", shopObj);
		Text gems = global::Build.Text("gemsTotal", shopObj);
		// CharacterObj and BuyCoinObj are empty hidden panels; the weapon and item tabs come from
		// their builders, which hide them too.
		shop.CharacterObj = global::Build.Off(global::Build.Obj("CharacterObj", shopObj));
		shop.WeaponObj = BuildWeapon(shopObj, coins, gems).gameObject;
		shop.BuyCoinObj = global::Build.Off(global::Build.Obj("BuyCoinObj", shopObj));
		shop.ItemObj = BuildItemShop(shopObj, coins, gems).gameObject;
		return shop;
	}

	static EnegyBar Bar(string name, GameObject parent)
	{
		// The EnegyBar gets an Image child named bar as its bar.
		EnegyBar bar = global::Build.Obj<EnegyBar>(name, parent);
		bar.bar = global::Build.Image("bar", bar.gameObject);
		return bar;
	}

	static Weapon BuildWeapon(GameObject shopObj, Text coins, Text gems)
	{
		GameObject weaponObj = global::Build.Off(global::Build.Obj("WeaponObj", shopObj));
		Weapon weapon = weaponObj.AddComponent<Weapon>();

		// Ten of each, named lockGun0 to lockGun9 and so on, so the four arrays line up by index.
		weapon.lockGun = global::Build.Objs("lockGun", weaponObj, 10);
		weapon.priceLabel = global::Build.Objs("priceLabel", weaponObj, 10);
		weapon.status = global::Build.Texts("status", weaponObj, 10);
		weapon.border = global::Build.Objs("border", weaponObj, 10);
		// Element 0 is never used by the script (equip slots are 1 to 3) but is laid out as in the game.
		weapon.gunIconEquip = global::Build.Images("gunIconEquip", weaponObj, 4);
		// Sprites named gunIcon0 to gunIcon9, distinct from the level scenes' "UI/gun-icon"
		// sprites.
		weapon.gunIcon = global::Build.Sprites("gunIcon", 10);

		weapon.power = Bar("power", weaponObj);
		weapon.FRate = Bar("FRate", weaponObj);
		weapon.CRit = Bar("CRit", weaponObj);

		weapon.bulletTotal = global::Build.Text("bulletTotal", weaponObj);
		weapon.coinsTotal = coins;
		weapon.gemsTotal = gems;

		weapon.buy = global::Build.Image("buy", weaponObj).gameObject;
		weapon.sell = global::Build.Image("sell", weaponObj).gameObject;
		weapon.equip = global::Build.Image("equip", weaponObj).gameObject;
		weapon.unEquip = global::Build.Image("unEquip", weaponObj).gameObject;
		return weapon;
	}

	static ItemShop BuildItemShop(GameObject shopObj, Text coins, Text gems)
	{
		GameObject itemObj = global::Build.Off(global::Build.Obj("ItemObj", shopObj));
		ItemShop items = itemObj.AddComponent<ItemShop>();

		items.detail = global::Build.Text("detail", itemObj);
		items.name = global::Build.Text("name", itemObj);
		items.ownTotal = global::Build.Text("ownTotal", itemObj);
		items.coinText = coins;
		items.gemText = gems;

		items.sell = global::Build.Image("sell", itemObj).gameObject;
		items.buy = global::Build.Image("buy", itemObj).gameObject;
		items.equip = global::Build.Image("equip", itemObj).gameObject;
		items.unEquip = global::Build.Image("unEquip", itemObj).gameObject;

		// Eight borders, checks and icon sprites, against three equip slots with a total text
		// each.
		items.border = global::Build.Objs("border", itemObj, 8);
		items.check = global::Build.Objs("check", itemObj, 8);
		items.itemIconEquip = global::Build.Images("itemIconEquip", itemObj, 3);
		items.totalText = global::Build.Texts("totalText", itemObj, 3);
		items.itemIcon = global::Build.Sprites("itemIcon", 8);
		return items;
	}

	static Image SpinButton(string name, GameObject parent)
	{
		Image image = global::Build.Image(name, parent);
		// Only the free-spin images get a Button; the coin and gem spin images are plain.
		image.gameObject.AddComponent<Button>();
		return image;
	}

	static GameObject[] Reel(string name, GameObject parent, int slot, float x)
	{
		// Eight items per reel, stacked 33 apart from the top: i = 0 at y 68, i = 1 at 35, down to
		// i = 7 at -163; each item's SpinItem is told its reel's slot number, 1 to 3.
		GameObject[] items = global::Build.Objs(name, parent, 8);
		for (int i = 0; i < items.Length; i++)
		{
			items[i].transform.localPosition = new Vector3(x, 68 - 33 * i, 0f);
			items[i].AddComponent<SpinItem>().slot = slot;
		}
		return items;
	}

	static SpinManager BuildSpin(GameObject canvas, Map map)
	{
		GameObject spinObj = global::Build.Off(global::Build.Obj("SpinObj", canvas));
		SpinManager spin = spinObj.AddComponent<SpinManager>();
		spin.mapController = map;

		spin.freeSpin1 = SpinButton("freeSpin1", spinObj);
		spin.freeSpin2 = SpinButton("freeSpin2", spinObj);
		spin.freeSpin3 = SpinButton("freeSpin3", spinObj);
		spin.coinSpin1 = global::Build.Image("coinSpin1", spinObj);
		spin.gemSpin2 = global::Build.Image("gemSpin2", spinObj);
		spin.gemSpin3 = global::Build.Image("gemSpin3", spinObj);
		spin.textSpin1 = global::Build.Text("textSpin1", spinObj);
		spin.textSpin2 = global::Build.Text("textSpin2", spinObj);
		spin.textSpin3 = global::Build.Text("textSpin3", spinObj);

		// The reels stand at x -34, 2 and 35, about as far apart as the items in them are stacked.
		spin.spinSlot1 = Reel("spinSlot1", spinObj, 1, -34f);
		spin.spinSlot2 = Reel("spinSlot2", spinObj, 2, 2f);
		spin.spinSlot3 = Reel("spinSlot3", spinObj, 3, 35f);

		spin.coinText = global::Build.Text("coinText", spinObj);
		spin.gemsText = global::Build.Text("gemsText", spinObj);

		// Built without a parent and made a prefab, like the level effects; its sprite is named
		// SpinEffect.
		GameObject effect = global::Build.Obj("SpinEffect");
		effect.AddComponent<SpriteRenderer>().sprite = global::Build.Sprite("SpinEffect");
		spin.spinEffect = global::Build.Prefab(effect);

		spin.backButton = global::Build.Image("backButton", spinObj).gameObject;
		// The slot audio sources and clips are made by SpinManager.Start itself.
		return spin;
	}
}
