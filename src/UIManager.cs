/*
 * Runs the in-level HUD, the pause screen, the reborn offer and the clear and fail screens,
 * reading and writing saved progress in PlayerPrefs keys such as Coin, Gem, ItemEquip and
 * ItemTotal. Start resets the static per-level counters earnCoin, earnGem and zoombieKilled. Other
 * code raises these during play, and ShowLevelClear or ShowLevelFail display them once, guarded by
 * isGameOver. Pause, game over and the reborn offer set Time.timeScale to 0 and hide the on-screen
 * input object, and Resume or a paid StartReborn restore both. The three item slots share arrays
 * indexed 0 to 2, with timer and setTimer tracking each slot's cooldown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	public GameObject levelFail;
	public GameObject levelClear;
	public GameObject pauseObj;
	public GameObject saveMe;
	public GameObject saveMeWithGem;
	public GameObject saveMeWithVideo;
	public PoliceMan policeman;
	public Image gunIcon;
	public Image humanIcon;
	public Sprite[] iconList;
	public Sprite[] iconItemList;
	public Sprite[] logoHumanList;
	public Text bulletTotal;
	public Text coinTotal;
	public Text gemsTotal;
	public Image[] iconItem;
	public Image[] itemOverLay;
	public Text[] itemTotal;
	public float timerMax = 15f;
	/// <summary>
	/// Per-slot cooldown in seconds. Update drains it only while the matching setTimer flag is
	/// true.
	/// </summary>
	private float[] timer = new float[3];
	private bool[] setTimer = new bool[3];

	public static int earnCoin;
	public static int earnGem;
	public static int zoombieKilled;

  public Text coinEarnTextFail;
  public Text gemEarnTextFail;
  public Text zoombiesKilledTextFail;

  public Text coinEarnTextClear;
  public Text gemEarnTextClear;
  public Text zoombiesKilledTextClear;

	public GameManager gameManager;

	private bool isGameOver;

	public GameObject blooding;
	private bool isShowBlooding;

	private GameObject InputControl;
	void Start() {
    	//get policeman
      policeman = FindObjectOfType<PoliceMan>();

		//set unpause
		Time.timeScale = 1;
		//set timer
		timer[0] = timerMax;
		timer[1] = timerMax;
		timer[2] = timerMax;
		setTimer[0] = false;
		setTimer[1] = false;
		setTimer[2] = false;
		//set coin and gems
		SetCoinAndGems();
		SetItemInventory();

		earnCoin = 0;
		earnGem = 0;
		zoombieKilled = 0;
		isGameOver = false;
		isShowBlooding = false;
		// Found by name once. Pause, game-over and reborn screens switch it off so that play input
		// is blocked.
		InputControl = GameObject.Find("CF-Stick-And-4-Buttons");
	}

	void Update() {
		for(int i = 0; i < 3; i++) {
			if(setTimer[i] && timer[i] > 0) {
				timer[i] -= Time.deltaTime;
				// The overlay shrinks from full to empty as the cooldown drains. With timerMax 15
				// and 6 seconds left, it shows 0.4.
				itemOverLay[i].fillAmount = timer[i]/timerMax;
			}
			else if(timer[i] <= 0 && setTimer[i]) {
				// When the cooldown runs out, the slot is freed and the timer is refilled for its
				// next use.
				setTimer[i] = false;
				itemOverLay[i].fillAmount = 0;
				timer[i] = timerMax;
			}
		}
	}

	public void UpdateHumanLogo(int index) {
		if(logoHumanList.Length > 0) {
			// The index must lie within logoHumanList. The check above only skips the update when
			// the list is empty.
			humanIcon.sprite = logoHumanList[index];
		}
	}

  public void ShowLevelClear () {
  	//avoid repeat show
  	if (isGameOver == false) {
	    // Setting this first makes any later clear, fail or pause call do nothing for the rest of
	    // the level.
	    isGameOver = true;
	    //set Pause
	    Time.timeScale = 0;

	    levelClear.SetActive (true);

	  	coinEarnTextClear.text = earnCoin.ToString();
	  	gemEarnTextClear.text = earnGem.ToString();
	  	zoombiesKilledTextClear.text = zoombieKilled.ToString();

	    GetZombies (zoombieKilled);

	    InputControl.SetActive(false);

	    SoundsManager.Instance.Victory();

      GameObject bonusCoin = (GameObject)Resources.Load ("Prefabs/Bonus Coin");

      GameObject newBonusCoin = (GameObject) Instantiate (bonusCoin, Vector3.zero,
      this.transform.rotation);

      newBonusCoin.transform.parent = levelClear.transform;

      string levelMode = PlayerPrefs.GetString("LevelMode");

      // The saved level number modulo 4, plus 1, gives a repeat of 1 to 4, so the bonus is 20, 40,
      // 60 or 80. For example, level 6 gives 6 % 4 + 1 = 3 and a bonus of 60.
      int currentRepeat = PlayerPrefs.GetInt(levelMode + "Level") % 4 + 1;

      int bonusNumber = currentRepeat * 20;

      newBonusCoin.GetComponentInChildren<Text> ().text = "+" + bonusNumber;

      StartCoroutine (CountUpBonusCoin (bonusNumber, 2));

      // The bonus is saved to Coin straight away. The coroutine only animates the displayed
      // number.
      int currentCoinNumber = PlayerPrefs.GetInt ("Coin");

      currentCoinNumber += bonusNumber;

      PlayerPrefs.SetInt ("Coin", currentCoinNumber);



      // The level is advanced and its mode saved when the clear screen opens, not when the player
      // taps to continue.
      gameManager.NextLevel();
      PlayerPrefs.SetString("LevelMode", gameManager.levelMode);

    }
  }

  /// <summary>
  /// Counts the text from earnCoin + 1 up to earnCoin + bonusNumber, one step every time /
  /// bonusNumber real seconds. For example, a bonus of 60 over 2 seconds steps about every 0.033
  /// seconds.
  /// </summary>
  IEnumerator CountUpBonusCoin (int bonusNumber, float time) {
  	int currentNumber = 1;

  	while (currentNumber <= bonusNumber) {
  		coinEarnTextClear.text = (earnCoin + currentNumber).ToString();

  		currentNumber++;
  		yield return CoroutineUtil.WaitForRealSeconds(time / bonusNumber);
  	}
  }

	public void TapToContinue() {
		SoundsManager.Instance.Click();
		Application.LoadLevel( "LoadingLevel" );

    // Random.Range with int bounds excludes the upper bound, so the result is 0, 1 or 2, and an ad
    // is requested on about one tap in three.
    int showAdsRandom = Random.Range (0, 3);
    if (showAdsRandom == 0) {
      AdsControl.Instance.showAds();
    }
	}

  public void ShowLevelFail () {
  	//avoid repeat show
  	if (isGameOver == false) {
	    isGameOver = true;
	    //set Pause
	    Time.timeScale = 0;

	   levelFail.SetActive(true);

	  	coinEarnTextFail.text = earnCoin.ToString();
	  	gemEarnTextFail.text = earnGem.ToString();
	  	zoombiesKilledTextFail.text = zoombieKilled.ToString();

		  // Kills are added to the saved ZombiesKilled total on both clear and fail, and
		  // isGameOver limits this to once per level.
		  GetZombies (zoombieKilled);

		  InputControl.SetActive(false);

	    SoundsManager.Instance.Fail();
    }
  }

  public void ShowRebornSuggestion() {
    //Pause the game
    Time.timeScale = 0;

	  saveMe.SetActive(true);

		InputControl.SetActive(false);

		// The video choice appears only when a rewarded video is ready. Otherwise the player is
		// offered the gem choice.
		if (Supersonic.Agent.isRewardedVideoAvailable()) {
			//Show video
			saveMeWithVideo.SetActive(true);
			saveMeWithGem.SetActive(false);
		}
		else {
			//show gems
			saveMeWithVideo.SetActive(false);
			saveMeWithGem.SetActive(true);
		}
  }

  public void StartReborn() {
    //play sound
    SoundsManager.Instance.Click();

  	// The visible panel decides how the player pays. If the video stops being available in the
  	// meantime, nothing changes and the game stays paused.
  	if(saveMeWithVideo.activeInHierarchy) {
  		//show save me with video
  		if(Supersonic.Agent.isRewardedVideoAvailable()) {
  			Supersonic.Agent.showRewardedVideo();
  			saveMe.SetActive(false);
  			Time.timeScale = 1;

  			policeman.ReBorn();

  			InputControl.SetActive(true);
  		}
  	}
  	else {	//save me with gems
  		int gems = PlayerPrefs.GetInt("Gem");

  		// Reborn with gems costs 5. With fewer gems, the offer stays open and nothing is saved.
  		if(gems >= 5) {
  			gems -= 5;

  			PlayerPrefs.SetInt("Gem", gems);
  			// Redraws the HUD totals from the reduced saved Gem value.
  			SetCoinAndGems();
  			saveMe.SetActive(false);
  			Time.timeScale = 1;

  			policeman.ReBorn();

  			InputControl.SetActive(true);
  		}
  	}
  }

  public void CancelReborn() {
    //play sound
    saveMe.SetActive(false);
    SoundsManager.Instance.Click();
  	// Hides the offer first, then falls through to the normal fail screen.
  	ShowLevelFail();
  }

  /// <summary>
  /// Adds this level's kills to the saved total in ZombiesKilled.
  /// </summary>
  void GetZombies (int zombies) {
  	int currentZombies = PlayerPrefs.GetInt ("ZombiesKilled");

  	currentZombies += zombies;

  	PlayerPrefs.SetInt ("ZombiesKilled", currentZombies);
  }

  public void ShowPause () {
    //play sound
    SoundsManager.Instance.Click();

    // Pause is ignored once the level has ended, so it cannot hide the clear or fail screen.
    if (isGameOver == false) {
      Time.timeScale = 0;
      pauseObj.SetActive (true);

      InputControl.SetActive(false);
    }
  }

  public void RePlay () {
    //play sound
    SoundsManager.Instance.Click();

    //show ads
    AdsControl.Instance.showAds();

    //load current level
    Application.LoadLevel (Application.loadedLevelName);
  }

  public void Resume () {
    //play sound
    SoundsManager.Instance.Click();

    // Restores normal time and input after ShowPause.
    Time.timeScale = 1;
    pauseObj.SetActive (false);

    InputControl.SetActive(true);
  }

  public void GoMap () {
    Application.LoadLevel ("Map");
  }

  public void SetGunIcon (int gunIndex) {
  	gunIcon.sprite = iconList[gunIndex];
  }

  public void SetBulletTotal(int bullet) {
  	bulletTotal.text = bullet.ToString();
  }

  //get coin and gems
  public void SetCoinAndGems() {
  	int myCoin = PlayerPrefs.GetInt("Coin");
  	int myGems = PlayerPrefs.GetInt("Gem");

  	coinTotal.text = myCoin.ToString();
  	gemsTotal.text = myGems.ToString();
  }

  public void SetTimer(int index) {
  	setTimer[index] = true;
  }

  public void UseItem(int index) {
  	//play sound
  	SoundsManager.Instance.Click();

  	// ItemEquip plus the slot number stores an item id that is one above the index used by
  	// ItemTotal and iconItemList. For example, id 3 is counted in ItemTotal2, and 0 means an empty
  	// slot.
  	int idItem = PlayerPrefs.GetInt("ItemEquip" + index.ToString());
  	int totalItem = PlayerPrefs.GetInt("ItemTotal" + (idItem - 1).ToString());
  	// Ids 3 to 6, which are the shield and speed effects in UseItemByIndex, are timed. Each one is
  	// refused while its slot's cooldown is running and starts the overlay at full.
  	if(idItem > 2 && idItem < 7 && !setTimer[index] && totalItem > 0) {
			setTimer[index] = true;
  		UseItemByIndex(idItem);
  		totalItem--;
  		itemTotal[index].text = totalItem.ToString();
  		PlayerPrefs.SetInt("ItemTotal" + (idItem - 1).ToString(), totalItem);
  		itemOverLay[index].fillAmount = 1;
  		Debug.Log("Use Item: " + idItem);
  	}
  	else if(totalItem > 0) {
  		// Ids of 2 or less and of 7 or more take effect at once and start no cooldown.
  		if(idItem <= 2 || idItem >= 7) {
  			UseItemByIndex(idItem);
  			totalItem--;
  			itemTotal[index].text = totalItem.ToString();
  			PlayerPrefs.SetInt("ItemTotal" + (idItem - 1).ToString(), totalItem);
  		}
  	}

  	
  }

  public void SetItemInventory() {
  	for(int i = 0; i < 3; i++) {
  		// Slots whose saved count is 0 are emptied in PlayerPrefs and hidden. Filled slots show
  		// their icon and count with an empty overlay.
  		int idItem = PlayerPrefs.GetInt("ItemEquip" + i.ToString()) - 1;
  		int total = PlayerPrefs.GetInt("ItemTotal" + idItem);
  		if(PlayerPrefs.GetInt("ItemEquip" + i.ToString()) != 0 && total != 0) {
  			
	  		iconItem[i].sprite = iconItemList[idItem];
	  		itemTotal[i].text = total.ToString();
	  		itemOverLay[i].fillAmount = 0;
  		}
  		else {
  			//set PlayerPref
  			if(total == 0) {
  				PlayerPrefs.SetInt("ItemEquip" + i.ToString(), 0);
  			}

  			//disable icon
  			itemTotal[i].gameObject.SetActive(false);
  			iconItem[i].gameObject.SetActive(false);
  			//disable overlay
  			itemOverLay[i].fillAmount = 1;
  		}
  	}
  }

  /// <summary>
  /// Turns an item id into its effect on the policeman, with each pair differing in strength. For
  /// example, 3 gives RunShield(0.5f) and 4 gives RunShield(1f). Ids outside 1 to 8 do nothing.
  /// </summary>
  void UseItemByIndex(int index) {
  	switch(index)
  	{
  		case 1:
  			//increase +0.5 life
  			policeman.IncreaseLife(0.5f);
  		break;
  		case 2:
  			//increase +1 life
  			policeman.IncreaseLife(1f);
  		break;
  		case 3:
  			//shield +50
  			policeman.RunShield(0.5f);
  		break;
  		case 4:
  			//shield +100
  			policeman.RunShield(1f);
  		break;
  		case 5:
  			//+50% speed
  			policeman.RunSpeed(0.5f);
  		break;
  		case 6:
  			//+100% speed
  			policeman.RunSpeed(1);
  		break;
  		case 7:
  			policeman.ReloadBullet(2);
  		break;
  		case 8:
  			policeman.ReloadBullet(1);
  		break;
  	}
  }

  /// <summary>
  /// The index here is the ItemTotal index, which is the item id minus 1. The count goes to a slot
  /// that already holds this item if there is one. Otherwise it fills the first empty slot, saving
  /// id index + 1 and Item set to 2. If no slot is empty, it only raises the saved count and sets
  /// Item to 1.
  /// </summary>
  public void GetItem(int index) {
  	for(int i = 0; i < 3; i++) {
			int idItem = PlayerPrefs.GetInt("ItemEquip" + i.ToString()) - 1;
  		if(index == idItem) {
  			int total = PlayerPrefs.GetInt("ItemTotal" + idItem.ToString());
  			total ++;
  			itemTotal[i].text = total.ToString();
  			PlayerPrefs.SetInt("ItemTotal" + idItem.ToString(), total);
  			return;
  		}
  	}

  	for(int i = 0; i < 3; i++) {
  		int idEquip = PlayerPrefs.GetInt("ItemEquip" + i.ToString());
  		if(idEquip == 0) {
  			//load item
  			int total = PlayerPrefs.GetInt("ItemTotal" + index.ToString());
  			total ++;
  			itemTotal[i].gameObject.SetActive(true);
  			itemTotal[i].text = total.ToString();
  			PlayerPrefs.SetInt("ItemTotal" + index.ToString(), total);

			// A slot stores the id, one above the index, so that 0 can keep meaning an empty slot.
			PlayerPrefs.SetInt("ItemEquip" + i.ToString(), index + 1);
			PlayerPrefs.SetInt("Item" + index.ToString(), 2);

			iconItem[i].gameObject.SetActive(true);
			iconItem[i].sprite = iconItemList[index];

			itemOverLay[i].fillAmount = 0;
			return;
  		}
  	}

  	//move to inventory
  	int totalItem = PlayerPrefs.GetInt("ItemTotal" + index.ToString());
  	totalItem ++;
  	
  	PlayerPrefs.SetInt("ItemTotal" + index.ToString(), totalItem);
  	PlayerPrefs.SetInt("Item" + index.ToString(), 1);

    // Reached only when all three slots hold other items.
    gameManager.CollectedGift("Collected item  and put in inventory!");

  	Debug.Log("lol");
  }

  public void ShowBlooding() {
  	// Ignores calls while an overlay is already showing, so the runs never overlap.
  	if(!isShowBlooding) {
  		StartCoroutine(Blooding());
  	}
  }

  IEnumerator Blooding() {
  	isShowBlooding = true;
  	blooding.SetActive(true);

  	// WaitForSeconds uses scaled time, so the overlay stays up while the game is paused.
  	yield return new WaitForSeconds(1);

  	blooding.SetActive(false);
  	isShowBlooding = false;
  }
}
