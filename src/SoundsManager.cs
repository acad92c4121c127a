/*
 * Gives the whole game one place to play music and sound effects. The first read of Instance
 * builds a persistent "[SoundManager]" object, and its Awake adds three AudioSources and loads
 * every clip from Resources. Music and the victory and fail jingles share the looping background
 * source. Weapon, UI and boss sounds share one source, and pickup sounds share another. Each Play
 * method swaps the clip on its source and restarts it, so a new sound on a source cuts off the one
 * before it. Nothing plays until EnableSound or EnableMusic is set, because both flags start
 * false.
 */
using UnityEngine;
using System.Collections;

public class SoundsManager : MonoBehaviour {
	
	//Instance
	private static SoundsManager _instance;
	/// <summary>
	/// Builds the manager the first time it is read: the new object survives scene loads, and
	/// AddComponent runs Awake before the component is returned, so every clip is already loaded
	/// when the first Play call arrives.
	/// </summary>
	public static SoundsManager Instance
	{
		get 
		{ 
			if (_instance == null) 
			{
				GameObject go = new GameObject ("[SoundManager]");
				_instance = go.AddComponent<SoundsManager>(); 
				DontDestroyOnLoad (go);
			}
			return _instance; 
		}
	}

	private SoundsManager()
	{
	}

	/// <summary>
	/// Both flags start false; every Play method, PlayMusic, Victory and Fail do nothing until the
	/// matching flag is set to true.
	/// </summary>
	private bool enableSound;
	private bool enableMusic;
	public bool EnableSound
	{
		get{ return enableSound;}
		set{ enableSound = value;}
	}
	public bool EnableMusic
	{
		get{ return enableMusic;}
		set{ enableMusic = value;}
	}
	/// <summary>
	/// audioSource carries weapon, UI click and boss roar sounds; itemSoundSource carries pickup,
	/// bomb and beep sounds at 0.7 volume so they sit under the weapons.
	/// </summary>
	public AudioSource audioSource, itemSoundSource;
	public AudioSource backgroundAudioSource;

	//AUDIO
	public AudioClip clickUIClip;
	public AudioClip clickBackUIClip;
	public AudioClip background01Clip;
	public AudioClip backgroundBossClip;
	public AudioClip victoryClip, failClip;
	public AudioClip itemCollectionClip, coinCollectionClip;

	public AudioClip bossRoarClip;
	//--WEAPONS
	public AudioClip stickClip;
	public AudioClip shotgunClip;
	public AudioClip pistolGunClip;
	public AudioClip daGunClip;
	public AudioClip rpgClip;
	public AudioClip ak47LoopClip;
	public AudioClip uziLoopClip;
	public AudioClip ak47OneShootClip;

	//--ITEMS	
	public AudioClip bombClip;
	public AudioClip beepClip;

	void Awake()
	{
		// The three sources live on this one persistent object, so they keep playing across scene
		// loads.
		audioSource = gameObject.AddComponent<AudioSource>();
		backgroundAudioSource = gameObject.AddComponent<AudioSource> ();
		itemSoundSource = gameObject.AddComponent<AudioSource> ();

		// Looping is set only on the background source; the other two keep the default of no
		// looping, so the ak47 and uzi loop clips play once per call here.
		backgroundAudioSource.loop = true;
		itemSoundSource.volume = 0.7f;
		// Paths are relative to a Resources folder; if the asset is missing or is not an
		// AudioClip, the field ends up null.
		clickUIClip = Resources.Load ("Sounds/Sound/ui-click128") as AudioClip;
		clickBackUIClip = Resources.Load ("Sounds/Sound/ui-click-back128") as AudioClip;
		background01Clip = Resources.Load ("Sounds/Sound/boss-music-1") as AudioClip;
		victoryClip = Resources.Load ("Sounds/Sound/victory128") as AudioClip;
		failClip = Resources.Load ("Sounds/Sound/level-fail") as AudioClip;
		bossRoarClip = Resources.Load ("Sounds/Sound/boss-roar") as AudioClip;

		itemCollectionClip = Resources.Load ("Sounds/Sound/item-collect") as AudioClip;
		coinCollectionClip = Resources.Load ("Sounds/Sound/coin-collect") as AudioClip;
		bombClip = Resources.Load ("Sounds/flash_bomb") as AudioClip;
		beepClip = Resources.Load ("Sounds/Sound/beep2k") as AudioClip;

		//--WEAPONS
		rpgClip = Resources.Load ("Sounds/Sound/gunshot-rpg") as AudioClip;
		pistolGunClip = Resources.Load ("Sounds/Sound/gunshot-pistol") as AudioClip;
		stickClip = Resources.Load ("Sounds/Sound/stick-hit") as AudioClip;
		daGunClip = Resources.Load ("Sounds/Sound/gunshot-desert-eagle-new") as AudioClip;
		shotgunClip = Resources.Load ("Sounds/Sound/gunshot-shotgun") as AudioClip;
		ak47LoopClip = Resources.Load ("Sounds/Sound/gunshot-ak47-loop") as AudioClip;
		uziLoopClip = Resources.Load ("Sounds/Sound/gunshot-uzi-loop") as AudioClip;
		ak47OneShootClip = Resources.Load ("Sounds/Sound/gunshot-ak47-one-shot-loopend") as AudioClip;
	}

	//MUSIC
	public void PlayMusic()
	{
		if (enableMusic) 
		{
			//Play for loop
			backgroundAudioSource.clip = background01Clip;
			backgroundAudioSource.Play ();
		}
	}

	public void StopMusic()
	{
		// Unlike PlayMusic, this and ChangeMusicVolume ignore enableMusic.
		backgroundAudioSource.Stop ();
	}

	public void ChangeMusicVolume(float volume)
	{
		backgroundAudioSource.volume = volume;
	}

	public void Victory()
	{
		if (enableMusic) 
		{
			// The jingle runs in a coroutine so the caller returns at once while the music switch
			// happens later.
			StartCoroutine (PlayVictory ());
		}
	}

	IEnumerator PlayVictory()
	{
		// The background source loops, so the jingle would repeat if the coroutine did not switch
		// back after one clip length.
		backgroundAudioSource.clip = victoryClip;
		backgroundAudioSource.Play ();

		// Waits one full length of the jingle through CoroutineUtil.WaitForRealSeconds, then hands
		// the source back to the main music.
		yield return StartCoroutine (CoroutineUtil.WaitForRealSeconds (victoryClip.length));
		backgroundAudioSource.clip = background01Clip;
		backgroundAudioSource.Play ();
	}

	public void Fail()
	{
		if (enableMusic) 
		{
			StartCoroutine (PlayFail ());
		}
	}

	IEnumerator PlayFail()
	{
		backgroundAudioSource.clip = failClip;
		backgroundAudioSource.Play ();

		yield return StartCoroutine (CoroutineUtil.WaitForRealSeconds (failClip.length));
		backgroundAudioSource.clip = background01Clip;
		backgroundAudioSource.Play ();
	}

	//------------------------------------SOUND FX-------------------------------------------

	//ITEMS
	public void PlayItemCollect()
	{
		if(enableSound)
		{
			// Pickup sounds share one source, so a quick second pickup restarts it and cuts off
			// the first.
			itemSoundSource.clip = itemCollectionClip;
			itemSoundSource.Play();
		}
	}

	public void PlayCoinCollect()
	{
		if (enableSound) 
		{
			itemSoundSource.clip = coinCollectionClip;
			itemSoundSource.Play();
		}
	}

	public void PlayBomb()
	{
		if(enableSound)
		{
			itemSoundSource.clip = bombClip;
			itemSoundSource.Play ();
		}
	}

	public void PlayBeep()
	{
		if (enableSound) 
		{
			itemSoundSource.clip = beepClip;
			itemSoundSource.Play ();
		}
	}

	public void PlayBossRoar()
	{
		if(enableSound)
		{
			// Shares audioSource with the weapons and UI clicks, so a shot or a click fired after
			// the roar stops it.
			audioSource.clip = bossRoarClip;
			audioSource.Play ();
		}
	}

	//-WEAPONS
	public void PlayStick()
	{
		if(enableSound)
		{
			audioSource.clip = stickClip;
			audioSource.Play ();
		}
	}

	public void PlayPistol()
	{
		if(enableSound)
		{
			audioSource.clip = pistolGunClip;
			audioSource.Play ();
		}
	}

	public void PlayDAGun()
	{
		if(enableSound)
		{
			audioSource.clip = daGunClip;
			audioSource.Play ();
		}
	}

	public void PlayShotGun()
	{
		if(enableSound)
		{
			audioSource.clip = shotgunClip;
			audioSource.Play ();
		}
	}

	public void PlayRPG()
	{
		if(enableSound)
		{
			audioSource.clip = rpgClip;
			audioSource.Play ();
		}
	}

	public void PlayAK47OneShot()
	{
		if (enableSound) 
		{
			audioSource.clip = ak47OneShootClip;
			audioSource.Play ();
		}
	}

	public void PlayAK47Loop()
	{
		if(enableSound)
		{
			// Starts the loop clip once; stopping it early needs another Play call on audioSource.
			audioSource.clip = ak47LoopClip;
			audioSource.Play ();
		}
	}

	public void PlayUZILoop()
	{
		if(enableSound)
		{
			audioSource.clip = uziLoopClip;
			audioSource.Play ();
		}
	}

	public void Click()
	{
		if(enableSound)
		{
			// SpinManager calls this at the start of every spin press, even a refused one.
			audioSource.clip = clickUIClip;
			audioSource.Play ();
		}
	}

	public void ClickBack()
	{
		if(enableSound)
		{
			audioSource.clip = clickBackUIClip;
			audioSource.Play ();
		}
	}
}
