/*
 * Runs a screen with three slot wheels: wheel 1 costs coins and pays coins, wheel 2 costs gems and
 * pays gems, and wheel 3 costs gems and adds one item to the player's stock. A press passes
 * RunSpinN, which checks and takes the cost. A timer coroutine then spins the wheel's SpinItems
 * for four seconds, and GetResultN picks the winning slot, lays the reels out around it and pays
 * the reward. A spin cost of 0 is that wheel's free spin. It is offered once per day, based on
 * stored Unix timestamps, and always on first use. Balances, timers and items live in PlayerPrefs,
 * so they carry over between sessions.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SpinManager : MonoBehaviour {

	/// <summary>
	/// Speeds are static, read by SpinItem, so they are shared by every SpinManager instance.
	/// </summary>
	public static float speed1, speed2, speed3;
	public Image freeSpin1, freeSpin2, freeSpin3;
	public Image coinSpin1, gemSpin2, gemSpin3;
	public Text textSpin1, textSpin2, textSpin3;
	public GameObject[] spinSlot1, spinSlot2, spinSlot3;
	/// <summary>
	/// True while the wheel is idle; it goes false from the press until the timer ends, which
	/// blocks a second press and keeps the screen open.
	/// </summary>
	bool canRunSpin1, canRunSpin2, canRunSpin3;
	public Text coinText, gemsText;
	public GameObject spinEffect;
	public GameObject backButton;
	public Map mapController;

	//AUDIO
	public AudioSource slot01AudioSource, slot02AudioSource, slot03AudioSource;
	public AudioClip spinStartClip, spinLoopClip, spinEndClip;
	
	// Use this for initialization
	void Start () {
		// ShowSpin runs before anything else, so the free or paid buttons are right on the first
		// frame.
		ShowSpin ();
		// The speeds are static, so opening this screen resets them for every instance.
		speed1 = 0;
		speed2 = 0;
		speed3 = 0;
		canRunSpin1 = true;
		canRunSpin2 = true;
		canRunSpin3 = true;
		UpdateCoinAndGems ();

		//AUDIO
		slot01AudioSource = gameObject.AddComponent<AudioSource>();
		slot02AudioSource = gameObject.AddComponent<AudioSource> ();
		slot03AudioSource = gameObject.AddComponent<AudioSource> ();
		slot01AudioSource.volume = 1;
		// playOnAwake is off so the added sources stay silent until RunSpinAudio or a timer plays
		// them.
		slot01AudioSource.playOnAwake = false;

		slot02AudioSource.volume = 1;
		slot02AudioSource.playOnAwake = false;


		slot03AudioSource.volume = 1;
		slot03AudioSource.playOnAwake = false;

		//SPIN CLIP
		spinStartClip = Resources.Load ("Sounds/Sound/slot-machine-spin-start") as AudioClip;
		spinLoopClip = Resources.Load ("Sounds/Sound/slot-machine-spin-loop") as AudioClip;
		spinEndClip = Resources.Load ("Sounds/Sound/slot-machine-win") as AudioClip;
	}
	
	// Update is called once per frame
	void Update () {
		// The back button is drawn at full opacity only when all three wheels are idle, which
		// matches the condition Back uses to close the screen.
		if(canRunSpin1 && canRunSpin2 && canRunSpin3)
		{
			backButton.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
		}
		else
		{
			backButton.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
		}
	}

	//AUDIO
	IEnumerator RunSpinAudio(AudioSource audio)
	{
		// Plays the start clip once and waits its length, then loops the spin clip; the timer ends
		// the loop by playing the end clip on the same source with looping off.
		if (SoundsManager.Instance.EnableSound) {
			audio.clip = spinStartClip;
			audio.loop = false;
			audio.Play ();
			
			yield return StartCoroutine (CoroutineUtil.WaitForRealSeconds (spinStartClip.length));
			audio.clip = spinLoopClip;
			audio.loop = true;
			audio.Play ();
		} else {
			yield return 0;
		}
	}

	public void RunSpin1(int coin)
	{
		SoundsManager.Instance.Click ();
		// A cost of 0 always passes the balance check, so the free spin needs no coins.
		if(canRunSpin1 && PlayerPrefs.GetInt ("Coin", 0) >= coin)
		{
			canRunSpin1 = false;
			if (coin == 0) 
			{
				freeSpin1.gameObject.SetActive (false);
				// Seconds since the Unix epoch in UTC; ShowSpin measures the one-day wait for the
				// next free spin from this stamp.
				int timeStamp = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
				PlayerPrefs.SetInt ("TimeSpin1", timeStamp);
				// FirstSpin1 records that the first free spin is used, so ShowSpin stops forcing
				// the free button on.
				PlayerPrefs.SetInt ("FirstSpin1", 1);

				coinSpin1.gameObject.SetActive (true);
				coinSpin1.color = new Color (1f, 1f, 1f, 0.5f);
				textSpin1.color = new Color (1f, 1f, 1f, 0.5f);
			} 
			else
			{
				coinSpin1.color = new Color (1f, 1f, 1f, 0.5f);
				textSpin1.color = new Color (1f, 1f, 1f, 0.5f);
			}
			if (coin > 0) 
			{
				// AddCoin with a negative amount takes the cost off the stored balance before the
				// wheel starts.
				AddCoin (-coin);
			}
			UpdateCoinAndGems ();
			StartCoroutine (RunSpin1WithTimer (coin));
			StartCoroutine (RunSpinAudio (slot01AudioSource));

		}
	}

	public void RunSpin2(int gem)
	{
		SoundsManager.Instance.Click ();
		// Wheels 2 and 3 both charge the same "Gem" balance.
		if(canRunSpin2 && PlayerPrefs.GetInt ("Gem", 0) >= gem)
		{
			canRunSpin2 = false;
			if (gem == 0) 
			{
				freeSpin2.gameObject.SetActive (false);
				int timeStamp = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
				PlayerPrefs.SetInt ("TimeSpin2", timeStamp);
				PlayerPrefs.SetInt ("FirstSpin2", 1);

				gemSpin2.gameObject.SetActive (true);
				gemSpin2.color = new Color (1f, 1f, 1f, 0.5f);
				textSpin2.color = new Color (1f, 1f, 1f, 0.5f);
			} 
			else
			{
				gemSpin2.color = new Color (1f, 1f, 1f, 0.5f);
				textSpin2.color = new Color (1f, 1f, 1f, 0.5f);
			}
			if (gem > 0) {
				AddGem (-gem);
			}
			UpdateCoinAndGems ();
			StartCoroutine (RunSpin2WithTimer (gem));
			StartCoroutine (RunSpinAudio (slot02AudioSource));

		}
	}

	public void RunSpin3(int gem)
	{
		SoundsManager.Instance.Click ();
		if(canRunSpin3 && PlayerPrefs.GetInt ("Gem", 0) >= gem)
		{
			canRunSpin3 = false;
			if (gem == 0) 
			{
				freeSpin3.gameObject.SetActive (false);
				int timeStamp = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
				PlayerPrefs.SetInt ("TimeSpin3", timeStamp);
				PlayerPrefs.SetInt ("FirstSpin3", 1);

				gemSpin3.gameObject.SetActive (true);
				gemSpin3.color = new Color (1f, 1f, 1f, 0.5f);
				textSpin3.color = new Color (1f, 1f, 1f, 0.5f);
			} 
			else
			{
				gemSpin3.color = new Color (1f, 1f, 1f, 0.5f);
				textSpin3.color = new Color (1f, 1f, 1f, 0.5f);
			}
			if (gem > 0) 
			{
				AddGem (-gem);
			}
			UpdateCoinAndGems ();
			StartCoroutine (RunSpin3WithTimer (gem));
			StartCoroutine (RunSpinAudio (slot03AudioSource));
		}
	}

	IEnumerator RunSpin1WithTimer(int coin)
	{
		for(int i = 0; i < spinSlot1.Length; i++)
		{
			// SpinItem components are fetched from each slot object, so every entry in spinSlot1
			// must carry one.
			spinSlot1 [i].GetComponent<SpinItem> ().canRun = true;
		}
		speed1 = 350;
		// WaitForSeconds uses scaled time, so the spin lasts longer while the game is slowed and
		// stops while the time scale is 0.
		yield return new WaitForSeconds (4f);
		for(int i = 0; i < spinSlot1.Length; i++)
		{
			spinSlot1 [i].GetComponent<SpinItem> ().canRun = false;
		}
		speed1 = 0;
		// The wheel is marked idle before the payout, so the back button brightens as the result
		// appears.
		canRunSpin1 = true;
		GetResult1 (coin);
		if(SoundsManager.Instance.EnableSound)
		{
			slot01AudioSource.clip = spinEndClip;
			slot01AudioSource.loop = false;
			slot01AudioSource.Play (); 
		}
		// Re-enables the Button on the free-spin image and puts all three images back to full
		// opacity.
		freeSpin1.gameObject.GetComponent<Button> ().enabled = true;
		
		freeSpin1.color = new Color (1f, 1f, 1f, 1f);
		coinSpin1.color = new Color (1f, 1f, 1f, 1f);
		textSpin1.color = new Color (1f, 1f, 1f, 1f);

	}

	IEnumerator RunSpin2WithTimer(int gem)
	{
		for(int i = 0; i < spinSlot2.Length; i++)
		{
			spinSlot2 [i].GetComponent<SpinItem> ().canRun = true;
		}	
		speed2 = 350;
		yield return new WaitForSeconds (4f);
		for(int i = 0; i < spinSlot2.Length; i++)
		{
			spinSlot2 [i].GetComponent<SpinItem> ().canRun = false;
		}
		speed2 = 0;
		canRunSpin2 = true;
		GetResult2 (gem);

		if(SoundsManager.Instance.EnableSound)
		{
			slot02AudioSource.clip = spinEndClip;
			slot02AudioSource.loop = false;
			slot02AudioSource.Play (); 
		}
		freeSpin2.gameObject.GetComponent<Button> ().enabled = true;

		freeSpin2.color = new Color (1f, 1f, 1f, 1f);
		gemSpin2.color = new Color (1f, 1f, 1f, 1f);
		textSpin2.color = new Color (1f, 1f, 1f, 1f);
	}

	IEnumerator RunSpin3WithTimer(int gem)
	{
		for(int i = 0; i < spinSlot3.Length; i++)
		{
			spinSlot3 [i].GetComponent<SpinItem> ().canRun = true;
		}	
		speed3 = 350;
		yield return new WaitForSeconds (4f);
		for(int i = 0; i < spinSlot3.Length; i++)
		{
			spinSlot3 [i].GetComponent<SpinItem> ().canRun = false;
		}
		speed3 = 0;
		canRunSpin3 = true;
		GetResult3 (gem);
		if(SoundsManager.Instance.EnableSound)
		{
			slot03AudioSource.clip = spinEndClip;
			slot03AudioSource.loop = false;
			slot03AudioSource.Play (); 
		}
		freeSpin3.gameObject.GetComponent<Button> ().enabled = true;

		freeSpin3.color = new Color (1f, 1f, 1f, 1f);
		gemSpin3.color = new Color (1f, 1f, 1f, 1f);
		textSpin3.color = new Color (1f, 1f, 1f, 1f);
	}

	void GetResult1(int coin)
	{
		// The effect spawns at a fixed world position over wheel 1.
		Instantiate(spinEffect, new Vector3(-2, 0, 0), transform.rotation);
		int spinIndex = 0;
		// Random.Range with ints excludes its upper bound: a paid spin picks a slot from 0 to 7, a
		// free spin only from 0 to 2.
		if (coin != 0) 
		{
			spinIndex = Random.Range (0, 8);
		}
		else
		{
			spinIndex = Random.Range (0, 3);
		}
		// The winning slot goes to y = 2 in this wheel's column; the two loops then place the
		// other seven around it, 33 units apart.
		spinSlot1 [spinIndex].transform.localPosition = new Vector3 (-34, 2, transform.localPosition.z);

		// The next five indices, wrapping past 7, go below the winner. For example, index 6 puts
		// slots 7, 0, 1, 2 and 3 at y = -31 down to -163.
		for (int i = 0; i < 5; i++) 
		{
			int j = spinIndex + i + 1;
			if (j > 7)
				j -= 8;
			spinSlot1 [j].transform.localPosition = new Vector3 (-34, 2 - 33 * (i + 1), transform.localPosition.z);
		}
		// The two indices before the winner go above it. Index 6 puts 5 at y = 35 and 4 at y = 68,
		// so the layout needs exactly eight slots.
		for (int i = 0; i < 2; i++)
		{
			int j = spinIndex - i - 1;
			if (j < 0)
				j = 8 + j;
			spinSlot1 [j].transform.localPosition = new Vector3 (-34, 2 + 33 * (i + 1), transform.localPosition.z);
		}
		// Pays 200 coins per place: slot 0 pays 200 and slot 7 pays 1600, so a free spin pays at
		// most 600.
		AddCoin ((spinIndex+1) * 200);
		UpdateCoinAndGems ();
	}

	void GetResult2(int gem)
	{
		Instantiate(spinEffect, new Vector3(0.5f, 0, 0), transform.rotation);
		int spinIndex = 0;
		if (gem != 0)
		{
			spinIndex = Random.Range (0, 8);
		}
		else
		{
			// A free spin on wheel 2 picks only slot 0 or 1.
			spinIndex = Random.Range (0, 2);
		}
		spinSlot2 [spinIndex].transform.localPosition = new Vector3 (2, 2, transform.localPosition.z);

		for (int i = 0; i < 5; i++) 
		{
			int j = spinIndex + i + 1;
			if (j > 7)
				j -= 8;
			spinSlot2 [j].transform.localPosition = new Vector3 (2, 2 - 33 * (i + 1), transform.localPosition.z);
		}
		for (int i = 0; i < 2; i++)
		{
			int j = spinIndex - i - 1;
			if (j < 0)
				j = 8 + j;
			spinSlot2 [j].transform.localPosition = new Vector3 (2, 2 + 33 * (i + 1), transform.localPosition.z);
		}
		// Pays (index + 1) × 2 gems: 2 to 16 for a paid spin, 2 or 4 for a free one.
		AddGem ((spinIndex+1) * 2);
		UpdateCoinAndGems ();
	}

	void GetResult3(int gem)
	{
		Instantiate(spinEffect, new Vector3(3, 0, 0), transform.rotation);
		// Wheel 3 draws from all eight slots whether or not the spin was free.
		int spinIndex = Random.Range (0, 8);
		spinSlot3 [spinIndex].transform.localPosition = new Vector3 (35, 2, transform.localPosition.z);

		for (int i = 0; i < 5; i++) 
		{
			int j = spinIndex + i + 1;
			if (j > 7)
				j -= 8;
			spinSlot3 [j].transform.localPosition = new Vector3 (35, 2 - 33 * (i + 1), transform.localPosition.z);
		}
		for (int i = 0; i < 2; i++)
		{
			int j = spinIndex - i - 1;
			if (j < 0)
				j = 8 + j;
			spinSlot3 [j].transform.localPosition = new Vector3 (35, 2 + 33 * (i + 1), transform.localPosition.z);
		}
		// The winning slot index is also the item index passed to GetItem.
		GetItem (spinIndex);
	}

	void UpdateCoinAndGems()
	{
		// Reads straight from PlayerPrefs, so it shows whatever AddCoin and AddGem last stored.
		coinText.text = "" + PlayerPrefs.GetInt("Coin", 0);
		gemsText.text = "" + PlayerPrefs.GetInt("Gem", 0);
	}

	void AddCoin(int coin)
	{
		int c = PlayerPrefs.GetInt ("Coin", 0);
		c = coin + c;
		PlayerPrefs.SetInt ("Coin", c);
	}

	void AddGem(int gem)
	{
		int g = PlayerPrefs.GetInt ("Gem", 0);
		g = g + gem;
		PlayerPrefs.SetInt ("Gem", g);
	}

	/// <summary>
	/// ItemEquip0 to ItemEquip2 hold an equipped item index plus one, where 0 means an empty slot.
	/// The won item's ItemTotal always grows by one. If the item is not already equipped, it takes
	/// the first empty slot and "Item" + index is set to 2. If no slot is empty, "Item" + index is
	/// set to 1.
	/// </summary>
	public void GetItem(int index)
	{
		for(int i = 0; i < 3; i++)
		{
			// Subtracting one turns a stored value back into an item index; an empty slot gives
			// -1, which never matches.
			int item = PlayerPrefs.GetInt ("ItemEquip" +i)-1;
			if(index == item)
			{
				int itemTotal = PlayerPrefs.GetInt ("ItemTotal" + item);
				itemTotal += 1;
				PlayerPrefs.SetInt ("ItemTotal"+item, itemTotal);
				return;
			}
		}
	
		for(int i = 0; i < 3; i++)
		{
			int item = PlayerPrefs.GetInt ("ItemEquip" +i);
			if(item == 0)
			{
				int itemTotal = PlayerPrefs.GetInt ("ItemTotal" + index);
				itemTotal += 1;
				PlayerPrefs.SetInt ("ItemTotal"+index, itemTotal);
				// Stores index + 1 so that 0 can keep meaning an empty slot.
				PlayerPrefs.SetInt ("ItemEquip"+i, index+1);
				PlayerPrefs.SetInt ("Item"+index, 2);
				return;
			}
		}

		int newitemTotal = PlayerPrefs.GetInt ("ItemTotal" + index);
		newitemTotal += 1;
		PlayerPrefs.SetInt ("ItemTotal"+index, newitemTotal);
		PlayerPrefs.SetInt ("Item"+index, 1);
	}

	public void Back()
	{
		SoundsManager.Instance.ClickBack ();
		// The ad, click and map refresh happen on every press, even when a spin still running
		// keeps the screen open.
		AdsControl.Instance.ShowBannerAds ();
		mapController.UpdateCoinAndGems ();
		mapController.UpdateSpinNotification ();
		if(canRunSpin1 && canRunSpin2 && canRunSpin3)
		{
			gameObject.SetActive (false);
		}
	}

	public void ShowSpin()
	{
		// A missing key reads 0, so the first visit stamps the current time and starts that
		// wheel's one-day wait.
		if (PlayerPrefs.GetInt ("TimeSpin1") == 0) 
		{
			int timeStamp = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
			PlayerPrefs.SetInt ("TimeSpin1", timeStamp);
		}
		if (PlayerPrefs.GetInt ("TimeSpin2") == 0) 
		{
			int timeStamp = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
			PlayerPrefs.SetInt ("TimeSpin2", timeStamp);
		}
		if (PlayerPrefs.GetInt ("TimeSpin3") == 0) 
		{
			int timeStamp = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
			PlayerPrefs.SetInt ("TimeSpin3", timeStamp);
		}
		
		int elapsedSec = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
		// The subtraction is integer division, so whole days are counted. A stamp 90000 seconds
		// old gives 1 and shows the free button, and 86399 seconds gives 0.
		int elapsedDays1 = Mathf.FloorToInt ((elapsedSec - PlayerPrefs.GetInt("TimeSpin1")) / 86400);
		int elapsedDays2 = Mathf.FloorToInt ((elapsedSec - PlayerPrefs.GetInt("TimeSpin2")) / 86400);
		int elapsedDays3 = Mathf.FloorToInt ((elapsedSec - PlayerPrefs.GetInt("TimeSpin3")) / 86400);
		
		if (elapsedDays1 >= 1) 
		{
			freeSpin1.gameObject.SetActive (true);
			coinSpin1.gameObject.SetActive (false);
		}
		else
		{
			freeSpin1.gameObject.SetActive (false);
			coinSpin1.gameObject.SetActive (true);
		}
		if (elapsedDays2 >= 1) 
		{
			freeSpin2.gameObject.SetActive (true);
			gemSpin2.gameObject.SetActive (false);
		}
		else
		{
			freeSpin2.gameObject.SetActive (false);
			gemSpin2.gameObject.SetActive (true);
		}
		if (elapsedDays3 >= 1) 
		{
			freeSpin3.gameObject.SetActive (true);
			gemSpin3.gameObject.SetActive (false);
		}
		else
		{
			freeSpin3.gameObject.SetActive (false);
			gemSpin3.gameObject.SetActive (true);
		}
		// Until a wheel's first free spin is used, the free button is shown no matter how many
		// days have passed.
		if(PlayerPrefs.GetInt("FirstSpin1") == 0)
		{
			freeSpin1.gameObject.SetActive (true);
			coinSpin1.gameObject.SetActive (false);
		}
		if(PlayerPrefs.GetInt("FirstSpin2") == 0)
		{
			freeSpin2.gameObject.SetActive (true);
			gemSpin2.gameObject.SetActive (false);
		}
		if(PlayerPrefs.GetInt("FirstSpin3") == 0)
		{
			freeSpin3.gameObject.SetActive (true);
			gemSpin3.gameObject.SetActive (false);
		}
	}
}
