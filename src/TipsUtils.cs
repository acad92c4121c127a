/*
 * Holds the fixed tip strings shown to the player, as static fields callers read directly.
 * RandomTipsBonus returns one of the two bonus tips.
 */
using UnityEngine;

public class TipsUtils {

	public static string Tip01 = "Tips: Destroy barrel in time to pass level";
	public static string Tip02 = "Tips: Collect skulls in graveyards";
	public static string Tip03 = "Tips: Collect green vaccine to rescue people";
	public static string Tip04 = "Tips: Blood diamonds save the city from zombie, find and collect it";
    public static string TipKillZombie = "Tips: Kill all zombies on the road to pass level";
	
	public static string TipRun = "Tips: Run away from zombie";
	
	public static string TipBoss = "Tips: Boss level, use your skill to win him";

	public static string TipBonus01 = "Tips: Use items to make you stronger";
	public static string TipBonus02 = "Tips: You can revive to continue your mission";
	
	public static string RandomTipsBonus()
	{
		// The int overload of Random.Range excludes its upper bound, so v is 0 or 1 and each bonus
		// tip comes up about half the time.
		int v = Random.Range (0,  2);
		if (v == 0) 
		{
			return TipBonus01;
		}
		return TipBonus02;
	}
    
    
}
