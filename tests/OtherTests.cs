/*
 * Each test drives scenes the way a player would: Play.Start, Play.Fresh or Play.Level begins from
 * cleared PlayerPrefs and a seeded Random, and Play.Do runs typed commands. The tests then check
 * the lines those commands printed and the state of the scene's objects. They cover the sound and
 * music switches, forwarding of push payloads, the bobbing spin badge and the tip shown while a
 * level loads.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class OtherTests
{
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ClipsPlayAndPrintOnlyWithSoundOn(bool on)
	{
		Play.Start("Map");
		SoundsManager.Instance.EnableSound = on;
		SoundsManager.Instance.EnableMusic = on;
		string printed = Play.Do("Map.ShowSpin", "SpinManager.RunSpin1 0");
		// With sound on, the printed lines must match these three sounds in this order; with sound
		// off, nothing may be printed.
		Assert.Equal(on ? new[] { "[sound] Sounds/Sound/ui-click128", "[sound] Sounds/Sound/ui-click128", "[sound] Sounds/Sound/slot-machine-spin-start" } : new string[0], Sounds(printed));
		SpinManager spin = Play.Find<SpinManager>();
		AudioSource source = SoundsManager.Instance.audioSource;
		Assert.Equal(on, source.isPlaying);
		Assert.Equal(on ? "Sounds/Sound/ui-click128" : null, source.clip?.name);
		Assert.Equal(on ? "Sounds/Sound/slot-machine-spin-start" : null, spin.slot01AudioSource.clip?.name);
		Assert.Equal(on, spin.slot01AudioSource.isPlaying);
		Play.Do("wait 4.5");
		Assert.Equal(on ? "Sounds/Sound/slot-machine-win" : null, spin.slot01AudioSource.clip?.name);
		Play.Do("SpinManager.Back");
		Assert.Equal(on ? "Sounds/Sound/ui-click-back128" : null, source.clip?.name);

		// Play.Level calls Fresh again, which resets the host and clears PlayerPrefs, so the sound
		// switch is set once more for the level scene.
		Play.Level("MapStreet1");
		SoundsManager.Instance.EnableSound = on;
		string[] sounds = Sounds(Play.Do("wait 0.5", "CFInput.Press Fire1", "CFInput.Release Fire1", "CFInput.SetAxis Horizontal 1", "wait 2"));
		Assert.Equal(on, sounds.Contains("[sound] Sounds/Sound/gunshot-pistol"));
		Assert.Equal(on, sounds.Contains("[sound] Sounds/Sound/coin-collect volume 0.7"));
		Assert.Equal(on, sounds.Length > 0);
	}

	static string[] Sounds(string printed)
	{
		// Multiline makes ^ match at the start of each line, and the lookahead stops before an
		// optional \r, so "[sound] X\r\n" yields "[sound] X".
		return Regex.Matches(printed, @"^\[sound\] .*?(?=\r?$)", RegexOptions.Multiline).Select(m => m.Value).ToArray();
	}

	[Fact]
	public void PushPayloadGoesToTheParseHelperOnce()
	{
		Play.Start("Map");
		string printed = Play.Do("ParsePush.Receive hello");
		Assert.Contains("[android] com.parse.ParsePushUnityHelper.handleParsePushNotificationReceived(com.unity3d.player.UnityPlayer.currentActivity, hello)", printed);
		Play.Do("Map.GoMapStreet", "wait 4.5", "UIManager.GoMap", "wait 0.1");
		Assert.Equal("Map", Application.loadedLevelName);
		// Returning to Map loads the scene a second time, and a later payload must still reach the
		// helper exactly once.
		Assert.Single(Regex.Matches(Play.Do("ParsePush.Receive again"), "handleParsePushNotificationReceived"));
	}

	[Fact]
	public void SpinBadgeBobs()
	{
		Play.Start("Map");
		Transform text = Play.Find<UIPingPongMove>().transform;
		HashSet<float> heights = new HashSet<float>();
		for (int i = 0; i < 10; i++)
		{
			Play.Do("wait 0.05");
			heights.Add(text.localPosition.y);
		}
		// Ten samples taken 0.05 s apart must give more than five distinct heights, so the badge
		// really moves.
		Assert.True(heights.Count > 5);
		Assert.All(heights, y => Assert.InRange(y, 0f, 0.24f));
	}

	// With seed 1 or 3 the first Random.Range(0, 3) is 0, which picks a bonus tip on levels 1 and 2; with 2 it is not.
	[Theory]
	[InlineData("GoMapStreet", "StreetLevel", 0, 1, "Tip01")]
	[InlineData("GoMapCemetery", "CemeteryLevel", 4, 1, "Tip02")]
	[InlineData("GoMapPolice", "PoliceLevel", 0, 1, "Tip04")]
	[InlineData("GoMapHospital", "HospitalLevel", 3, 1, "TipBoss")]
	[InlineData("GoMapStreet", "StreetLevel", 1, 2, "TipKillZombie")]
	[InlineData("GoMapStreet", "StreetLevel", 2, 2, "TipRun")]
	[InlineData("GoMapStreet", "StreetLevel", 1, 1, "TipBonus01")]
	[InlineData("GoMapPolice", "PoliceLevel", 2, 3, "TipBonus02")]
	public void LoadingShowsTheLevelsTip(string go, string key, int level, int seed, string tip)
	{
		// Fresh runs before the level is saved and Map loads after it, so Map reads that level
		// when choosing the tip. GetValue(null) reads the tip as a static field of TipsUtils.
		Play.Fresh(seed);
		PlayerPrefs.SetInt(key, level);
		Play.Load("Map");
		Play.Do("Map." + go);
		Assert.Equal(typeof(TipsUtils).GetField(tip).GetValue(null), Play.Find<Map>().levelTips.text);
	}
}
