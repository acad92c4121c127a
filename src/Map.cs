/*
 * Runs the world-map screen. Start seeds first-run PlayerPrefs values and refreshes the coin and
 * gem labels, the four location buttons and the badges for rewards, spins and free videos, then
 * opens the daily-reward popup. Nearly all state lives in PlayerPrefs, so counters written by
 * other scenes (kills, location levels, spin stamps) are read fresh on each refresh, and code that
 * changes Coin or Gem calls UpdateCoinAndGems afterwards. Facebook share and invite log in first
 * when needed and resume through LoginCallback via fbAction, and invited ids form a gapless
 * InvitedId0, InvitedId1, … chain that feeds the friend milestones.
 */
using System.Collections.Generic;
using Facebook.MiniJSON;
using GraphApi;
using UnityEngine;
using UnityEngine.UI;
using Facebook;
using System.Linq;
using System.Collections;

public class Map : MonoBehaviour
{
    public GameObject ShopObj;
    public GameObject InviteObj;
    public GameObject RewardObj;
    public GameObject SpinObj;
    public GameObject FreeCoinObj;

    public Text coinText;
    public Text gemsText;
    public GameObject LoadingPanel;
    public Image loadingProgressBar;

    public GameObject RewarDaily;
    public GameObject[] RewardLight;
    public Text testText;

    public Text[] percentFriendTotal;
    public Text day;

    public Image btnStreet;
    public Image btnHospital;
    public Image btnCemetery;
    public Image btnPolice;

    public Sprite[] questImageList;

    public Text rewardNumber;
    public Text freeCoinNumber;
    public Text spinNumber;

    public GameObject rewardNumberObj;
    public GameObject freeCoinNumberObj;
    public GameObject freeWatchNumberObj;
    public GameObject spinNumberObj;

    public Text levelTips;

    public GameObject getRewardButton;

    /// <summary>
    /// Remembers which Facebook action started a login so LoginCallback can resume it; with None a
    /// successful login only logs the user id.
    /// </summary>
    private FBAction fbAction = FBAction.None;
    
    private enum FBAction { Share, Invite, None }

    // The title that will appear on the Friend Selector Dialog
    // This is optional
    public string FriendSelectorTitle = string.Empty;

    // The message that will appear in the body of the Friend Selector Dialog
    public string FriendSelectorMessage = "Derp";

    // Various types of Friend Selector Filters that can be toggled between
    private string[] FriendFilterTypes = new string[] { "None (default)", "app_users", "app_non_users" };
    /// <summary>
    /// Read in parallel with FriendFilterGroupIDs: CallAppRequestAsFriendSelector takes entry i of
    /// both lists for each i below NumFriendFilterGroups, so both need at least that many entries,
    /// and each ID entry is a comma-separated list.
    /// </summary>
    private List<string> FriendFilterGroupNames = new List<string>();
    private List<string> FriendFilterGroupIDs = new List<string>();
    /// <summary>
    /// Index into FriendFilterTypes; 0 means no type filter is added.
    /// </summary>
    private int FriendFilterSelection;
    private int NumFriendFilterGroups;

    // Various ways that Request Data can be passed along with the request
    // This data will come back to your app when the user accepts a request
    // More info about this on the Requests with Data section of the developer docs
    public string FriendSelectorData = "{}";

    // An optional list of Facebook IDs to exclude from the Friend Selector
    public string FriendSelectorExcludeIds = string.Empty;

    // An optional number to specify the max count of Friend that the user can select
    public string FriendSelectorMax = string.Empty;

    /// <summary>
    /// Order matters: the first-run block must set TimeLife before ShowRewardDaily and ShowDay call
    /// GetDay, which counts days from it.
    /// </summary>
    void Start()
    {
      
        Time.timeScale = 1;
        // First launch only: TimeLife stores the current Unix time in seconds as day 1 of the
        // reward calendar.
        if (PlayerPrefs.GetInt("StartGame") == 0)
        {
            PlayerPrefs.SetInt("TimeLife", (int) (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds);
            PlayerPrefs.SetInt("StartGame", 1);
            PlayerPrefs.SetInt("FirstRewardDay", 1);
        }
        // Must run before UpdateCoinAndGems so a fresh install already shows its 500 starting
        // coins.
        ResetData();
        UpdateCoinAndGems();
        UpdateQuest();
		UpdateReward();
		UpdateSpinNotification();

        // false keeps the claim button visible; the popup itself opens only when GetDay returns 1
        // to 5.
        ShowRewardDaily(false);
        ShowDay();
        // The loop has no exit, so the polling lasts as long as this behaviour runs, until the
        // scene unloads.
        StartCoroutine(UpdateFreeCoin());
		AdsControl.Instance.ShowBannerAds();
    }

    /// <summary>
    /// Checks once a second whether a rewarded video is ready and shows or hides both free-coin
    /// badges; when shown, the count is always 1.
    /// </summary>
    public IEnumerator UpdateFreeCoin() {
        while (true)
        {
            if (Supersonic.Agent.isRewardedVideoAvailable())
            {
                freeCoinNumberObj.SetActive(true);
                freeWatchNumberObj.SetActive(true);
                freeCoinNumber.text = "" + 1;
            }
            else
            {
                freeCoinNumberObj.SetActive(false);
                freeWatchNumberObj.SetActive(false);
            }
            yield return new WaitForSeconds(1);
        }

    }

	/// <summary>
	/// Counts kill milestones reached but not yet claimed: milestone i is open when ZombiesKilled
	/// reaches its threshold and GetReward+i is still 0. Example: 120 kills with only GetReward0
	/// set gives thresholds 10 and 100, so the badge shows 2; at 0 it is hidden.
	/// </summary>
	public void UpdateReward() {
		int[] zombieKilledForRewards = {1,10,100,500,1000};

		int currentZombie = PlayerPrefs.GetInt("ZombiesKilled");
		int reward = 0;
		for(int i = 0; i < zombieKilledForRewards.Length;i++) {
			if(currentZombie >= zombieKilledForRewards[i] && PlayerPrefs.GetInt("GetReward" + i) == 0) {
				reward++;
			}
		}

		if(reward == 0) {
			rewardNumberObj.SetActive(false);        

        } else {
			rewardNumberObj.SetActive(true);
			rewardNumber.text = reward.ToString();
		}

        
    }
	/// <summary>
	/// Counts free spins over three slots. Each slot has a TimeSpinN stamp and is ready once a full
	/// day has passed since it; an unset stamp is set to now, so a new slot first becomes ready one
	/// day later. Each FirstSpinN flag still at 0 adds one more, so a fresh install shows 3.
	/// </summary>
	public void UpdateSpinNotification() {
		int numberSpin = 0;
		int[] numberSpinCanUse = new int[3];

		if(PlayerPrefs.GetInt("TimeSpin1") == 0) {

			PlayerPrefs.SetInt("TimeSpin1", (int) (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds);
		}
		if(PlayerPrefs.GetInt("TimeSpin2") == 0) {

			PlayerPrefs.SetInt("TimeSpin2", (int) (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds);
		}

		if(PlayerPrefs.GetInt("TimeSpin3") == 0) {

			PlayerPrefs.SetInt("TimeSpin3", (int) (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds);
		}
		int currentTime = (int) (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
         // The subtraction and division are integer, so whole days are truncated before
         // FloorToInt: a stamp 30 hours old gives 108000 / 86400 = 1, which counts as ready, while
         // 23 hours gives 0.
         numberSpinCanUse [0] = Mathf.FloorToInt ((currentTime - PlayerPrefs.GetInt ("TimeSpin1")) / 86400);
         numberSpinCanUse [1] = Mathf.FloorToInt ((currentTime - PlayerPrefs.GetInt ("TimeSpin2")) / 86400);
         numberSpinCanUse [2] = Mathf.FloorToInt ((currentTime - PlayerPrefs.GetInt ("TimeSpin3")) / 86400);

        for(int i = 0; i < numberSpinCanUse.Length;i++) {
			if(numberSpinCanUse[i] >= 1) {
				numberSpin++;
			}
		}

        // These flags add independently of the timer check above, so one slot can add 1 for its
        // timer and 1 for its flag.
        if (PlayerPrefs.GetInt("FirstSpin1") == 0)
        {
            numberSpin++;
        }
        if (PlayerPrefs.GetInt("FirstSpin2") == 0)
        {
            numberSpin++;
        }
        if (PlayerPrefs.GetInt("FirstSpin3") == 0)
        {
            numberSpin++;
        }

        if (numberSpin == 0) {
			spinNumberObj.SetActive(false);        

        } else {
			spinNumberObj.SetActive(true);
			spinNumber.text = numberSpin.ToString();
		}
	}

    /// <summary>
    /// Level modulo 4 picks each button icon: remainders 1 and 2 use questImageList[0] and [1] for
    /// every location, 3 uses [6], and 0 uses a location sprite from [2] to [5], so the list needs
    /// at least 7 entries. Example: StreetLevel 7 gives 3, so [6], matching the boss scene that
    /// ShowLoadingMapStreet loads. A negative level matches no case and leaves the sprite as it
    /// was.
    /// </summary>
    public void UpdateQuest()
    {
        int mode = PlayerPrefs.GetInt("StreetLevel") % 4;
        switch(mode)
        {
            case 0:
                btnStreet.sprite = questImageList[2];
                break;
            case 1:
                btnStreet.sprite = questImageList[0];
                break;
            case 2:
                btnStreet.sprite = questImageList[1];
                break;

	    case 3:
                btnStreet.sprite = questImageList[6];
                break;
        }

        mode = PlayerPrefs.GetInt("HospitalLevel") % 4;
        switch (mode)
        {
            case 0:
                btnHospital.sprite = questImageList[3];
                break;
            case 1:
                btnHospital.sprite = questImageList[0];
                break;
            case 2:
                btnHospital.sprite = questImageList[1];
                break;
            case 3:
                btnHospital.sprite = questImageList[6];
                break;
        }

        mode = PlayerPrefs.GetInt("CemeteryLevel") % 4;
        switch (mode)
        {
            case 0:
                btnCemetery.sprite = questImageList[4];
                break;
            case 1:
                btnCemetery.sprite = questImageList[0];
                break;
            case 2:
                btnCemetery.sprite = questImageList[1];
                break;
            case 3:
                btnCemetery.sprite = questImageList[6];
                break;
        }

        mode = PlayerPrefs.GetInt("PoliceLevel") % 4;
        switch (mode)
        {
            case 0:
                btnPolice.sprite = questImageList[5];
                break;
            case 1:
                btnPolice.sprite = questImageList[0];
                break;
            case 2:
                btnPolice.sprite = questImageList[1];
                break;
            case 3:
                btnPolice.sprite = questImageList[6];
                break;
        }
    }

    /// <summary>
    /// The banner stays hidden while the shop is open; Shop.CloseShop shows it again.
    /// </summary>
    public void ShowShop()
    {
        GoogleAnalytics.instance.LogScreen("Shop");
        SoundsManager.Instance.Click();
	    AdsControl.Instance.HideBannerAds();
        ShopObj.SetActive(true);
    }

    /// <summary>
    /// The coroutine loads the scene only after its two-second progress bar, so the screen is
    /// logged first.
    /// </summary>
    public void GoMapStreet()
    {
        SoundsManager.Instance.Click();
        AdsControl.Instance.HideBannerAds();
        StartCoroutine(ShowLoadingMapStreet());
        GoogleAnalytics.instance.LogScreen("MapStreet");

    }

    public void GoMapHospital()
    {
        SoundsManager.Instance.Click();
        AdsControl.Instance.HideBannerAds();
        StartCoroutine(ShowLoadingMapHospital());
        GoogleAnalytics.instance.LogScreen("Hospital");
    }

    public void GoMapCemetery()
    {
        SoundsManager.Instance.Click();
        AdsControl.Instance.HideBannerAds();
        StartCoroutine(ShowLoadingMapCemetery());
        GoogleAnalytics.instance.LogScreen("Cemetery");
    }

    public void GoMapPolice()
    {
        SoundsManager.Instance.Click();
        AdsControl.Instance.HideBannerAds();
        StartCoroutine(ShowLoadingMapPolice());
        GoogleAnalytics.instance.LogScreen("MapPolice");
    }

   
    

    /// <summary>
    /// Calling SetPercentFriend on open refreshes the percentages from the stored invites and pays
    /// any milestone already reached.
    /// </summary>
    public void ShowInvite()
    {
        SoundsManager.Instance.Click();
        GoogleAnalytics.instance.LogScreen("Invite");
        InviteObj.SetActive(true);
        SetPercentFriend();
    }

    public void ShowReward()
    {
        SoundsManager.Instance.Click();
        AdsControl.Instance.HideBannerAds();
        GoogleAnalytics.instance.LogScreen("Reward");
        RewardObj.SetActive(true);
    }

    public void ShowFreeCoin()
    {
        SoundsManager.Instance.Click();
        FreeCoinObj.SetActive(true);
    }

    /// <summary>
    /// When no video is ready, only the click sound plays; otherwise 3 gems are added in the same
    /// call that starts the video.
    /// </summary>
    public void WatchVideoReward()
    {
        SoundsManager.Instance.Click();
        if (Supersonic.Agent.isRewardedVideoAvailable())
        {
            Supersonic.Agent.showRewardedVideo();
            int currentGem = PlayerPrefs.GetInt("Gem", 0);
            currentGem+=3;
            PlayerPrefs.SetInt("Gem", currentGem);
            UpdateCoinAndGems();
        }
    }

    /// <summary>
    /// Without a login this starts one and returns; because fbAction is Share, LoginCallback calls
    /// this method again once login succeeds, and the feed result goes to ShareCallback.
    /// </summary>
    public void ShareFacebook()
    {
        SoundsManager.Instance.Click();
        fbAction = FBAction.Share;
        if (!FB.IsLoggedIn)
        {
            FB.Login("public_profile,email,user_friends", LoginCallback);
            return;
        }
        else
        {
            FB.Feed(
                string.Empty,  //To Line
                "https://play.google.com/store/apps/details?id=com.lanlarex.zombiemutiny", // url attachment
                "Zombie Munity", // Title
                "This game really fun. Join with me :D", // Description
				string.Empty,  //Caption
				string.Empty,//picture Url
				string.Empty,//source title
				string.Empty,//source Url
				string.Empty,//source Discription
				string.Empty,//Source alt
                null,//other param
                ShareCallback
            );
        }
    }

    /// <summary>
    /// The share counts only when the parsed JSON response has an "id" or "post_id" key and no
    /// "cancelled" key. An empty or unparsable response is treated as cancelled.
    /// </summary>
    void ShareCallback(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError("OnActionShared: Error: " + result.Error);
        }
        if (result == null || result.Error != null)
        {
            return;
        }
        else
        {
            
            // The response will be an object here
            var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object>;
            // obj is only an out target; the values found are not read.
            object obj = 0;
            if (responseObject == null || responseObject.Count <= 0 || responseObject.TryGetValue("cancelled", out obj))
            {
                // If the response object is null, the dialog request was cancelled
                Debug.LogWarning("Request cancelled");
            }
            else if (responseObject.TryGetValue("id", out obj) || responseObject.TryGetValue("post_id", out obj))
            {
                Debug.LogWarning("Request Send");
                // Each successful share pays 25 coins and refreshes the labels.
                int currentCoin = PlayerPrefs.GetInt("Coin", 0);
                currentCoin += 25;
                PlayerPrefs.SetInt("Coin", currentCoin);
                UpdateCoinAndGems();
                // The dialog request succeeded and these keys contain the result
            }
        }
    }

    public void Rate()
    {
        SoundsManager.Instance.Click();
        Application.OpenURL("market://details?id=com.lanlarex.zombiemutiny");
    }

    /// <summary>
    /// Closes one panel per press in a fixed order (invite, then reward, then free coin) and leaves
    /// for the Home scene only when none of them is open; the shop and spin panels are not checked
    /// here.
    /// </summary>
    public void Back()
    {
        SoundsManager.Instance.ClickBack();
        if (InviteObj.activeInHierarchy) InviteObj.SetActive(false);
        else if (RewardObj.activeInHierarchy) RewardObj.SetActive(false);
        else if (FreeCoinObj.activeInHierarchy) FreeCoinObj.SetActive(false);
        else  {
			AdsControl.Instance.HideBannerAds();
            Application.LoadLevel("Home");
		}
    }

    public void UpdateCoinAndGems()
    {
        coinText.text = "" + PlayerPrefs.GetInt("Coin", 0);
        gemsText.text = "" + PlayerPrefs.GetInt("Gem", 0);
    }

    /// <summary>
    /// Writes PlayerPrefs only; callers must call UpdateCoinAndGems to refresh the labels, as
    /// GetReward and SetPercentFriend do.
    /// </summary>
    void AddCoin(int coin)
    {
        int currentCoin = PlayerPrefs.GetInt("Coin", 0);
        currentCoin += coin;
        PlayerPrefs.SetInt("Coin", currentCoin);
    }

    void AddGem(int gem)
    {
        int currentGem = PlayerPrefs.GetInt("Gem", 0);
        currentGem += gem;
        PlayerPrefs.SetInt("Gem", currentGem);
    }

    /// <summary>
    /// The loop runs 200 steps of 0.01 s, each raising fillAmount by 0.005, so the bar ends at
    /// 0.995 and the wait lasts at least two seconds. LevelMode tells the loaded scene its
    /// location; remainders 1 and 2 load the first map, 0 the second and 3 the boss map, matching
    /// UpdateQuest's icons.
    /// </summary>
    IEnumerator ShowLoadingMapStreet()
    {
        LoadingPanel.SetActive(true);
        UpdateTips("StreetLevel");
        SoundsManager.Instance.ChangeMusicVolume(0);
        int i = 0;
        while (i < 200)
        {
            loadingProgressBar.fillAmount = 0.005f * i;
            yield return new WaitForSeconds(0.01f);
            i++;
        }
        int currentLevel = PlayerPrefs.GetInt("StreetLevel");
        PlayerPrefs.SetString("LevelMode", "Street");
        int mode = currentLevel % 4;
        if (mode == 2 || mode == 1)
        {
            Application.LoadLevel("MapStreet1");

        }
        else if (mode == 0)
        {

            Application.LoadLevel("MapStreet2");
        }
        else if (mode == 3)
        {
            Application.LoadLevel("MapStreetBoss");
        }

    }

    /// <summary>
    /// Same steps as ShowLoadingMapStreet, using the hospital level key and scenes.
    /// </summary>
    IEnumerator ShowLoadingMapHospital()
    {
        LoadingPanel.SetActive(true);
        UpdateTips("HospitalLevel");
        SoundsManager.Instance.ChangeMusicVolume(0);
        int i = 0;
        while (i < 200)
        {
            loadingProgressBar.fillAmount = 0.005f * i;
            yield return new WaitForSeconds(0.01f);
            i++;
        }
        int currentLevel = PlayerPrefs.GetInt("HospitalLevel");
        PlayerPrefs.SetString("LevelMode", "Hospital");
        int mode = currentLevel % 4;
        if (mode == 2 || mode == 1)
        {
            Application.LoadLevel("MapHospital1");

        }
        else if (mode == 0)
        {

            Application.LoadLevel("MapHospital2");
        }
        else if (mode == 3)
        {
            Application.LoadLevel("MapHospitalBoss");
        }

    }

    /// <summary>
    /// Same steps as ShowLoadingMapStreet, using the police level key and scenes.
    /// </summary>
    IEnumerator ShowLoadingMapPolice()
    {
        LoadingPanel.SetActive(true);
        UpdateTips("PoliceLevel");
        SoundsManager.Instance.ChangeMusicVolume(0);
        int i = 0;
        while (i < 200)
        {
            loadingProgressBar.fillAmount = 0.005f * i;
            yield return new WaitForSeconds(0.01f);
            i++;
        }
        int currentLevel = PlayerPrefs.GetInt("PoliceLevel");
        PlayerPrefs.SetString("LevelMode", "Police");
        int mode = currentLevel % 4;
        if (mode == 2 || mode == 1)
        {
            Application.LoadLevel("MapPolice1");

        }
        else if (mode == 0)
        {

            Application.LoadLevel("MapPolice2");
        }
        else if (mode == 3)
        {
            Application.LoadLevel("MapPoliceBoss");
        }

    }

    /// <summary>
    /// Same steps as ShowLoadingMapStreet, using the cemetery level key and scenes.
    /// </summary>
    IEnumerator ShowLoadingMapCemetery()
    {
        LoadingPanel.SetActive(true);
        UpdateTips("CemeteryLevel");
        SoundsManager.Instance.ChangeMusicVolume(0);
        int i = 0;
        while (i < 200)
        {
            loadingProgressBar.fillAmount = 0.005f * i;
            yield return new WaitForSeconds(0.01f);
            i++;
        }
        int currentLevel = PlayerPrefs.GetInt("CemeteryLevel");
        PlayerPrefs.SetString("LevelMode", "Cemetery");
        int mode = currentLevel % 4;
        if (mode == 2 || mode == 1)
        {
            Application.LoadLevel("MapCemetery1");

        }
        else if (mode == 0)
        {

            Application.LoadLevel("MapCemetery2");
        }
        else if (mode == 3)
        {
            Application.LoadLevel("MapCemeteryBoss");
        }

    }

    /// <summary>
    /// level is a PlayerPrefs key and also picks the location tip at remainder 0; any key other
    /// than the three compared falls through to Tip03, which is the one HospitalLevel gets.
    /// </summary>
    void UpdateTips(string level)
    {
        int currentLevel = PlayerPrefs.GetInt(level);
        // The int overload excludes its maximum, so this yields 0, 1 or 2, and remainders 1 and 2
        // show a random bonus tip one time in three.
        int randomBonus = Random.Range(0, 3);
        var mode = currentLevel % 4;
        
        switch (mode)
        {
            case 0:
                if (level == "CemeteryLevel")
                {
                    levelTips.text = TipsUtils.Tip02;
                }
                else if (level == "StreetLevel")
                {
                    levelTips.text = TipsUtils.Tip01;
                }
                else if (level == "PoliceLevel")
                {
                    levelTips.text = TipsUtils.Tip04;
                }
                else
                {
                    levelTips.text = TipsUtils.Tip03;
                }

                break;
            case 1:
                if (randomBonus != 0)
                {
                    levelTips.text = TipsUtils.TipKillZombie;
                }
                else
                {
                    levelTips.text = TipsUtils.RandomTipsBonus();
                }

                break;
            case 2:
                if (randomBonus != 0)
                {
                    levelTips.text = TipsUtils.TipRun;
                }
                else
                {
                    levelTips.text = TipsUtils.RandomTipsBonus();
                }

                break;
		case 3:
		levelTips.text = TipsUtils.TipBoss;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// NewData is 0 only before the first run, so the 500 coins and 0 gems are granted once.
    /// </summary>
    void ResetData()
    {
        if (PlayerPrefs.GetInt("NewData") == 0)
        {
            PlayerPrefs.SetInt("Coin", 500);
            PlayerPrefs.SetInt("Gem", 0);
            PlayerPrefs.SetInt("NewData", 1);
        }

    }

    /// <summary>
    /// Pays 200 coins per streak day, from 200 on day 1 to 1000 on day 5; a result of 0 (already
    /// claimed) pays nothing. It then stores the streak position and today's day number since
    /// TimeLife, which makes GetDay return 0 until the next day.
    /// </summary>
    public void GetReward()
    {
        SoundsManager.Instance.PlayCoinCollect();
        if (GetDay() == 1)
        {
            AddCoin(200);
        }
        else if (GetDay() == 2)
        {
            AddCoin(400);
        }
        else if (GetDay() == 3)
        {
            AddCoin(600);
        }
        else if (GetDay() == 4)
        {
            AddCoin(800);
        }
        else if (GetDay() == 5)
        {
            AddCoin(1000);
        }

        int day = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
        int receivedDay = Mathf.FloorToInt((day - PlayerPrefs.GetInt("TimeLife")) / 86400) + 1;
        // This must come before ReceivedRewardDay is written: written after it, GetDay would
        // already return 0 and CurrentRewardDay would store 0, so the next day would restart the
        // streak at 1.
        PlayerPrefs.SetInt("CurrentRewardDay", GetDay());
        PlayerPrefs.SetInt("ReceivedRewardDay", receivedDay);
        UpdateCoinAndGems();
        RewarDaily.SetActive(false);
    }

    /// <summary>
    /// Opens the popup and lights slot day-1 of RewardLight (5 entries needed) for streak days 1 to
    /// 5 and hides it on day 0. justWatch opens it anyway with the claim button hidden, so it can
    /// be viewed without claiming.
    /// </summary>
    public void ShowRewardDaily(bool justWatch)
    {
        int day = GetDay();
        Debug.Log("day " + day);
        if (day == 1)
        {
            RewarDaily.SetActive(true);
            RewardLight[0].SetActive(true);
        }
        else if (day == 2)
        {
            RewarDaily.SetActive(true);
            RewardLight[1].SetActive(true);
        }
        else if (day == 3)
        {
            RewarDaily.SetActive(true);
            RewardLight[2].SetActive(true);
        }
        else if (day == 4)
        {
            RewarDaily.SetActive(true);
            RewardLight[3].SetActive(true);
        }
        else if (day == 5)
        {
            RewarDaily.SetActive(true);
            RewardLight[4].SetActive(true);
        }
        else
        {
            RewarDaily.SetActive(false);
        }

        if (justWatch)
        {
            SoundsManager.Instance.Click();
            RewarDaily.SetActive(true);
            getRewardButton.SetActive(false);
        }
        else
        {
            getRewardButton.SetActive(true);
        }
    }

    /// <summary>
    /// Closes the popup only when today's reward is already claimed; otherwise it stays open.
    /// </summary>
    public void HideRewardDaily()
    {
        int day = GetDay();

        if (day == 0)
        {
            RewarDaily.SetActive(false);
        }
    }

    /// <summary>
    /// After a claim GetDay returns 0, so the label falls back to the stored streak day, or 1 if
    /// none is stored.
    /// </summary>
    public void ShowDay()
    {
        int day = GetDay();
        if (day == 0) day = PlayerPrefs.GetInt("CurrentRewardDay", 1);
        this.day.text = day.ToString();
    }

    public void ShowSpin()
    {
        SoundsManager.Instance.Click();
	    AdsControl.Instance.HideBannerAds();
        SpinObj.SetActive(true);
    }

    /// <summary>
    /// Day number is the count of whole 86400-second periods since TimeLife, plus 1. It returns 0
    /// when that day was already claimed. A claim exactly one day earlier with a streak below 5
    /// continues the streak; anything else restarts it at 1. Example: after claiming streak 3, the
    /// next day returns 4, a gap returns 1, and the day after a 5 returns 1. On a fresh install,
    /// receivedDay 0 and day 1 give 1.
    /// </summary>
    public int GetDay()
    {
        int currentTime = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
        int day = Mathf.FloorToInt((currentTime - PlayerPrefs.GetInt("TimeLife")) / 86400) + 1;
        int receivedDay = PlayerPrefs.GetInt("ReceivedRewardDay", 0);
        int currentDay = PlayerPrefs.GetInt("CurrentRewardDay", 0);
        if (day == receivedDay)
        {
            return 0;
        }
        else
        {
            if (day - receivedDay == 1 && currentDay < 5)
            {
                currentDay += 1;
            }
            else
            {
                currentDay = 1;
            }
            return currentDay;
        }

    }


    #region fb
    /// <summary>
    /// fbAction is left unchanged, so a login started here resumes whichever action was set last.
    /// </summary>
    public void LoginFB()
    {
        SoundsManager.Instance.Click();
        FB.Login("public_profile,email,user_friends", LoginCallback);
    }

    /// <summary>
    /// The resumed action checks FB.IsLoggedIn again and, now logged in, goes straight to its
    /// dialog.
    /// </summary>
    void LoginCallback(FBResult result)
    {

        if (FB.IsLoggedIn)
        {
            if (fbAction == FBAction.Invite)
            {
                CallAppRequestAsFriendSelector();
            }
            else if (fbAction == FBAction.Share)
            {
                ShareFacebook();
            }
            else
            {
                Debug.Log(FB.UserId);
            }
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }


    /// <summary>
    /// Optional arguments are built from the public fields: empty strings give null, and an
    /// unparsable FriendSelectorMax also leaves maxFriends null, so no limit is passed.
    /// </summary>
    public void CallAppRequestAsFriendSelector()
    {
        SoundsManager.Instance.Click();
        fbAction = FBAction.Invite;
        if (!FB.IsLoggedIn)
        {
            FB.Login("public_profile,email,user_friends", LoginCallback);
            return;
        }

        int? maxFriends = null;
        if (this.FriendSelectorMax != string.Empty)
        {
            try
            {
                maxFriends = int.Parse(this.FriendSelectorMax);
            }
            catch (System.Exception)
            {
                // Ignore
            }
        }

        // include the exclude ids
        string[] excludeIds = (string.Empty == this.FriendSelectorExcludeIds) ? null : this.FriendSelectorExcludeIds.Split(',');

        // include the filters
        var filtersList = new List<object>();
        // Index 0 is the "None (default)" entry, so it adds no filter.
        if (FriendFilterSelection > 0)
        {
            filtersList.Add(FriendFilterTypes[FriendFilterSelection]);
        }
        if (NumFriendFilterGroups > 0)
        {
            for (int i = 0; i < NumFriendFilterGroups; i++)
            {
                filtersList.Add(new FBAppRequestsFilterGroup(
                    FriendFilterGroupNames[i],
                    FriendFilterGroupIDs[i].Split(',').ToList()
                ));
            }
        }
        
        FB.AppRequest(
            this.FriendSelectorMessage,
            null,
            filtersList.Count > 0 ? filtersList : null,
            excludeIds,
            maxFriends,
            this.FriendSelectorData,
            this.FriendSelectorTitle,
            Callback
        );
    }


    /// <summary>
    /// Reads the "to" array of chosen friend ids from the JSON response; a response without it,
    /// such as a cancelled dialog, returns without changing any count.
    /// </summary>
    protected void Callback(FBResult result)
    {
        if (result != null)
        {
            var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object>;
            if (responseObject == null || !responseObject.ContainsKey("to"))
            {
                return;
            }
            
            var friends = (IEnumerable<object>)responseObject["to"];
            // Each chosen friend is recorded; an id already stored is skipped so the count never
            // holds duplicates.
            foreach (object friend in friends)
            {
                if (!CheckInvitedId(friend.ToString()))
                {
                    AddFriendID(friend.ToString());
                }
            }

            SetPercentFriend();
        }
    }

    /// <summary>
    /// Reads ids from InvitedId0 upward and stops at the first empty key, so only a gapless chain
    /// is seen; each call scans the whole chain.
    /// </summary>
    bool CheckInvitedId(string _id)
    {
        bool result = false;

        List<string> tempListID = new List<string>();
        for(int i = 0; PlayerPrefs.GetString("InvitedId"+i) != string.Empty; i++)
        {
            tempListID.Add(PlayerPrefs.GetString("InvitedId" + i));
        }

        for(int i = 0; i < tempListID.Count; i++)
        {
            if(_id == tempListID[i]) {
                result = true;
            }
        }    
        return result;
    }

    /// <summary>
    /// Walks the chain to find its length and writes only the new id at the first empty index: with
    /// InvitedId0 to InvitedId2 set, Count becomes 4 and the id goes to InvitedId3.
    /// </summary>
    void AddFriendID(string _id)
    {
        List<string> tempListID = new List<string>();

       

        for (int i = 0; PlayerPrefs.GetString("InvitedId" + i) != string.Empty; i++)
        {            
            tempListID.Add(PlayerPrefs.GetString("InvitedId" + i));
        }

        tempListID.Add(_id);

        PlayerPrefs.SetString("InvitedId" + (tempListID.Count()-1), tempListID[tempListID.Count - 1]);
    }


    /// <summary>
    /// total counts the same InvitedId chain; the four labels (4 entries needed) show progress to
    /// 10, 20, 50 and 100 friends, rounded up and not capped. Example: 5 invites show 50 %, 25 %,
    /// 10 % and 5 %, and 20 invites show 200 % for the first target.
    /// </summary>
    void SetPercentFriend()
    {
        int total = 0;
        for (int i = 0; PlayerPrefs.GetString("InvitedId" + i) != string.Empty; i++)
        {
            total++;
        }
        percentFriendTotal[0].text = Mathf.CeilToInt((float)total / 10 * 100).ToString() + " %";
        percentFriendTotal[1].text = Mathf.CeilToInt((float)total / 20 * 100).ToString() + " %";
        percentFriendTotal[2].text = Mathf.CeilToInt((float)total / 50 * 100).ToString() + " %";
        percentFriendTotal[3].text = Mathf.CeilToInt((float)total / 100 * 100).ToString() + " %";
        // A milestone pays once the count reaches it, also when one invite passes it; each flag
        // stops a second payout.
        if (total >= 10 && PlayerPrefs.GetInt("10Friends") == 0)
        {

            AddGem(10);
            UpdateCoinAndGems();
            PlayerPrefs.SetInt("10Friends", 1);
        }

        if (total >= 20 && PlayerPrefs.GetInt("20Friends") == 0)
        {

            AddGem(20);
            UpdateCoinAndGems();
            PlayerPrefs.SetInt("20Friends", 1);
        }

        if (total >= 50 && PlayerPrefs.GetInt("50Friends") == 0)
        {

            AddGem(50);
            UpdateCoinAndGems();
            PlayerPrefs.SetInt("50Friends", 1);
        }

        if (total >= 100 && PlayerPrefs.GetInt("100Friends") == 0)
        {

            AddGem(100);
            UpdateCoinAndGems();
            PlayerPrefs.SetInt("100Friends", 1);
            
        }
    }

    #endregion
}
