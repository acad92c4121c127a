/*
 * Runs the gun shop screen. Each gun's state is kept in PlayerPrefs under Gun plus its index,
 * where 0 is not owned, 1 is owned and 2 is equipped. The three equip slots are kept in Equip1 to
 * Equip3, where 0 means empty. Stats and prices come from a GunInfo instance created in Start.
 * Each action writes PlayerPrefs first and then redraws through SetShopInfo, FocusGun,
 * UpdateCoinAndGems or UpDateEquip, which read the saved values back. currentGunIndex, set by
 * FocusGun, is the gun that Buy, Sell, Equip and UnEquip act on.
 */
using UnityEngine;
using UnityEngine.UI;

public class Weapon : MonoBehaviour {
	public GameObject[] lockGun;
	public GameObject[] priceLabel;
	public Text[] status;
	public Image[] gunIconEquip;
	public Sprite[] gunIcon;
	private GunInfo gunInfo;
	public EnegyBar power;
	public EnegyBar FRate;
	public EnegyBar CRit;
	public Text bulletTotal;
	public Text coinsTotal;
	public Text gemsTotal;
	public GameObject buy;
	public GameObject sell;
	public GameObject equip;
	public GameObject unEquip;
	private int currentGunIndex;

	public GameObject[] border;
	void Start () {
		Debug.Log("Time from network" + Network.time);
		currentGunIndex = 0;
		gunInfo = new GunInfo();
		SetShopInfo();
		FocusGun(0);
		UpdateCoinAndGems();
		UpDateEquip();
	}

	void Update () {
		
	}

	void OnEnable() {
		// Refreshes the totals each time the shop becomes active, so they show values saved while
		// it was hidden.
		UpdateCoinAndGems();
	}

	void SetShopInfo() {
		// The loop starts at 1 because gun 0 has no lock or price. Owned and equipped guns both
		// show as purchased.
		for(int i = 1; i < gunInfo.gunList.Count; i ++) {
			//set buy
			if(PlayerPrefs.GetInt("Gun" + i) == 0) {
				lockGun[i].SetActive(true);
				priceLabel[i].SetActive(true);
				status[i].gameObject.SetActive(false);
			}
			else {
				if(PlayerPrefs.GetInt("Gun" + i) == 1) {
					lockGun[i].SetActive(false);
					priceLabel[i].SetActive(false);
					status[i].gameObject.SetActive(true);
					status[i].text = "purchased";
				}
				else if(PlayerPrefs.GetInt("Gun" + i) == 2) {
					lockGun[i].SetActive(false);
					priceLabel[i].SetActive(false);
					status[i].gameObject.SetActive(true);
					status[i].text = "purchased";
				}
			}
		}
	}

	void SetBorder(int index) {
		for(int i = 0; i < border.Length; i++) {
			border[i].SetActive(false);
		}

		// Exactly one border is left visible, and the index must lie within border.
		border[index].SetActive(true);
	}

	public void FocusGun(int index) {
		SoundsManager.Instance.Click();

		currentGunIndex = index;

		SetBorder(index);

		power.SetValue(gunInfo.gunList[index].GetPower());
		FRate.SetValue(gunInfo.gunList[index].GetFrate());
		CRit.SetValue(gunInfo.gunList[index].GetCrit());

		bulletTotal.text ="x " + gunInfo.gunList[index].GetBullet();

		Debug.Log("Focus");

		// Gun 0 gets no buy, sell or equip buttons. Every other gun gets buttons chosen by its
		// saved state.
		if(index != 0) {
			if(PlayerPrefs.GetInt("Gun" + index) == 0) {
				buy.SetActive(true);
				sell.SetActive(false);
				equip.SetActive(false);
				unEquip.SetActive(false);
			}
			else if(PlayerPrefs.GetInt("Gun" + index) == 1) {
				buy.SetActive(false);
				sell.SetActive(true);
				equip.SetActive(true);
				unEquip.SetActive(false);
			}
			else if(PlayerPrefs.GetInt("Gun" + index) == 2) {
				buy.SetActive(false);
				sell.SetActive(true);
				equip.SetActive(false);
				unEquip.SetActive(true);
			}
		}
		else {
			buy.SetActive(false);
			sell.SetActive(false);
			equip.SetActive(false);
			unEquip.SetActive(false);
		}
	}

	void UpdateCoinAndGems() {
		coinsTotal.text = string.Empty + PlayerPrefs.GetInt("Coin", 0);
		gemsTotal.text = string.Empty + PlayerPrefs.GetInt("Gem", 0);
	}

	void UpDateEquip() {
		// The slot icons are entries 1 to 3 of gunIconEquip, matching the Equip key numbers, and
		// entry 0 is not used here.
		if(PlayerPrefs.GetInt("Equip1") != 0) {
			gunIconEquip[1].gameObject.SetActive(true);
			SetEquip(1, PlayerPrefs.GetInt("Equip1"));
			Debug.Log("Equip");
		}
		else {
			gunIconEquip[1].gameObject.SetActive(false);
		}

		if(PlayerPrefs.GetInt("Equip2") != 0) {
			gunIconEquip[2].gameObject.SetActive(true);
			SetEquip(2, PlayerPrefs.GetInt("Equip2"));
		}
		else {
			gunIconEquip[2].gameObject.SetActive(false);
		}

		if(PlayerPrefs.GetInt("Equip3") != 0) {
			gunIconEquip[3].gameObject.SetActive(true);
			SetEquip(3, PlayerPrefs.GetInt("Equip3"));
		}
		else {
			gunIconEquip[3].gameObject.SetActive(false);
		}
	}

	public void SetEquip(int equipIndex, int gunIndex) {
		gunIconEquip[equipIndex].sprite = gunIcon[gunIndex];
	}

	public void Buy () {
		SoundsManager.Instance.Click();

		int myGem = PlayerPrefs.GetInt("Gem");
		int myCoin = PlayerPrefs.GetInt("Coin");

		// Guns 1, 6 and 9 are priced in gems and all others in coins. If there are too few funds,
		// nothing is saved and the screen simply redraws.
		if(currentGunIndex == 1 || currentGunIndex == 6 || currentGunIndex == 9) {
			if(myGem >= gunInfo.gunList[currentGunIndex].GetPrice()) {
				myGem -= gunInfo.gunList[currentGunIndex].GetPrice();
				PlayerPrefs.SetInt("Gem", myGem);
				PlayerPrefs.SetInt("Gun" + currentGunIndex, 1);
			}
		}
		else {
			if(myCoin >= gunInfo.gunList[currentGunIndex].GetPrice()) {
				myCoin -= gunInfo.gunList[currentGunIndex].GetPrice();
				PlayerPrefs.SetInt("Coin", myCoin);
				PlayerPrefs.SetInt("Gun" + currentGunIndex, 1);
			}
		}

		SetShopInfo();
		FocusGun(currentGunIndex);
		UpdateCoinAndGems();
	}

	public void Sell () {

		SoundsManager.Instance.Click();
		
		int myGem = PlayerPrefs.GetInt("Gem");
		int myCoin = PlayerPrefs.GetInt("Coin");
		if(currentGunIndex == 1 || currentGunIndex == 6 || currentGunIndex == 9) {

			// Selling refunds half the price using integer division, so a price of 75 returns 37.
			myGem += gunInfo.gunList[currentGunIndex].GetPrice()/2;
			PlayerPrefs.SetInt("Gem", myGem);
		}
		else {
			myCoin += gunInfo.gunList[currentGunIndex].GetPrice()/2;
			PlayerPrefs.SetInt("Coin", myCoin);
		}
		

		PlayerPrefs.SetInt("Gun" + currentGunIndex, 0);

		SetShopInfo();
		// UnEquip clears any slot holding this gun but sets its state back to 1 (owned), so it is
		// set to 0 again afterwards.
		UnEquip();

		PlayerPrefs.SetInt("Gun" + currentGunIndex, 0);

		FocusGun(currentGunIndex);
		UpdateCoinAndGems();
	}

	public void Equip () {

		SoundsManager.Instance.Click();

		// Uses the first empty slot in order 1 to 3. If all three are full, nothing changes.
		for(int i = 1; i <= 3; i++) {
			if(PlayerPrefs.GetInt("Equip" + i.ToString()) == 0) {
				PlayerPrefs.SetInt("Equip" + i.ToString(), currentGunIndex);
				PlayerPrefs.SetInt("Gun" + currentGunIndex, 2);
				UpDateEquip();
				unEquip.SetActive(true);
				equip.SetActive(false);
				break;
			}
		}
	}

	public void UnEquip () {

		SoundsManager.Instance.Click();

		for(int i = 1; i <= 3; i++) {
			// Only the first slot holding this gun is cleared.
			if(PlayerPrefs.GetInt("Equip" + i.ToString()) == currentGunIndex) {
				PlayerPrefs.SetInt("Equip" + i.ToString(), 0);
				PlayerPrefs.SetInt("Gun" + currentGunIndex, 1);
				UpDateEquip();
				unEquip.SetActive(false);
				equip.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// The index here is the slot number 1 to 3. The gun in that slot drops back to owned, and the
	/// shop and focused gun's buttons are redrawn.
	/// </summary>
	public void UnEquipByIndex(int index) {
		int indexWeapon = PlayerPrefs.GetInt("Equip" + index.ToString());
		if(indexWeapon != 0) {
			PlayerPrefs.SetInt("Equip" + index.ToString(), 0);
			PlayerPrefs.SetInt("Gun" + indexWeapon, 1);
			UpDateEquip();
			//set shop info
			SetShopInfo();
			//check focus gun
			FocusGun(currentGunIndex);
		}
	}
}
