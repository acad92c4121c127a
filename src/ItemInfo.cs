/*
 * Builds the shop's fixed catalogue of items in a list whose order is each item's index, which
 * ItemShop uses for its PlayerPrefs keys and icon arrays. The constructor fills the list at once,
 * so a new ItemInfo starts with the eight entries LoadItem adds.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemInfo
{
    public List<Item> itemList = null;
    public ItemInfo()
    {
        itemList = new List<Item>();
        LoadItem();
    }
    /// <summary>
    /// Load all item info
    /// </summary>
    public void LoadItem()
    {
        // ItemShop charges prices above 100 in coins and prices below 100 in gems, so the first,
        // third, fifth and seventh entries cost coins and the rest cost gems.
        Item p1 = new Item("power potition I", "a healing salve that will \n quickly recover 50% of \n your hp", 800);
        itemList.Add(p1);
        Item p2 = new Item("power potition II", "a healing salve that will \n quickly recover 100% of \n your hp", 10);
        itemList.Add(p2);
        Item p3 = new Item("defense shield I", "reduces zombie damage by \n 50%. The effect lasts for \n 15 seconds", 1000);
        itemList.Add(p3);
        Item p4 = new Item("defense shield II", "reduces zombie damage by \n 100%. The effect lasts for \n 15 seconds", 12);
        itemList.Add(p4);
        Item p5 = new Item("speed potition I", "increase your speed by 50%. \n The effect lasts for 15 seconds", 700);
        itemList.Add(p5);
        Item p6 = new Item("speed potition II", "increase your speed by 100%. \n The effect lasts for 15 seconds", 8);
        itemList.Add(p6);
        Item p7 = new Item("bullet reload I", "reload 50% bullet for all \n of weapons", 1100);
        itemList.Add(p7);
        Item p8 = new Item("bullet reload II", "reload 100% bullet for all \n of weapons", 13);
        itemList.Add(p8);
    }
}
