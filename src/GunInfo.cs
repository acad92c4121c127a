using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the weapon shop's gun list; a gun's position in gunList is its index in the Gun{i} and
/// Equip PlayerPrefs keys, in Weapon's arrays and in PoliceMan.GetIndexByWeapon.
/// </summary>
public class GunInfo
{
    public List<Gun> gunList = null;
    public GunInfo()
    {
        gunList = new List<Gun>();
        LoadGun();
    }
    /// <summary>
    /// Load all gun info
    /// </summary>
    public void LoadGun()
    {
        // Loading again rebuilds the same ten guns. Guns 1, 6 and 9 cost gems and the rest coins,
        // as Weapon decides; a zombie has life 1, so crit 0.25 kills in four hits.
        gunList.Clear();
        Gun g1 = new Gun("silver M1911", 0.2f, 0.3f, 0.25f, 60, 0);
        gunList.Add(g1);
        Gun g2 = new Gun("gold M1911", 0.3f, 0.35f, 0.35f, 80, 20);
        gunList.Add(g2);
        Gun g3 = new Gun("HK461", 0.35f, 0.6f, 0.3f, 150, 500);
        gunList.Add(g3);
        Gun g4 = new Gun("UZI", 0.3f, 0.8f, 0.21f, 200, 800);
        gunList.Add(g4);
        Gun g5 = new Gun("TAR-21", 0.5f, 0.7f, 0.35f, 180, 1200);
        gunList.Add(g5);
        Gun g6 = new Gun("M801", 0.55f, 0.75f, 0.4f, 200, 1800);
        gunList.Add(g6);
        Gun g7 = new Gun("RPG-7", 1f, 0.2f, 1f, 10, 60);
        gunList.Add(g7);
        Gun g8 = new Gun("AK-47", 0.6f, 0.8f, 0.5f, 220, 2500);
        gunList.Add(g8);
        Gun g9 = new Gun("M134", 0.7f, 1f, 0.45f, 400, 3500);
        gunList.Add(g9);
        Gun g10 = new Gun("shotgun", 0.8f, 0.3f, 0.7f, 40, 40);
        gunList.Add(g10);
    }
}
