/*
 * Runs the item shop screen and keeps ownership, counts, currency and equip slots in PlayerPrefs
 * rather than in fields. Each item has a state key "Item"+index (0 not owned, 1 owned, 2 equipped)
 * and a count key "ItemTotal"+index. Three slot keys "ItemEquip"+0..2 hold the item index plus
 * one, with 0 meaning empty. The buy, sell, equip and unequip handlers change those keys, then
 * call FocusItem, UpDateEquip and UpdateItemInfo to redraw buttons, check marks, slot icons and
 * counts from them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemShop : MonoBehaviour
{
    public Text detail = null;
    public Text name = null;
    public Text ownTotal = null;
    public Text coinText = null;
    public Text gemText = null;
    public GameObject sell = null;
    public GameObject buy = null;
    public GameObject equip = null;
    public GameObject unEquip = null;
    public GameObject[] border = null;
    public GameObject[] check = null;
    public Image[] itemIconEquip = null;
    public Text[] totalText = null;

    public Sprite[] itemIcon = null;

    /// <summary>
    /// Index of the item shown in the detail panel; it stays -1 until Start focuses item 0, and
    /// every button handler uses it as an index.
    /// </summary>
    int currentItemIndex = -1;

    ItemInfo itemInfo = null;
    // Use this for initialization
    void Start()
    {
        // The catalogue is created first because FocusItem reads its names and details.
        itemInfo = new ItemInfo();
        FocusItem(0);
        UpDateEquip();
        UpdateItemInfo();
	}
	
	// Update is called once per frame
	void Update()
    {
	
	}
    /// <summary>
    /// focus border follow item
    /// </summary>
    /// <param name="index"></param>
    public void FocusItem(int index)
    {
        SoundsManager.Instance.Click();
        currentItemIndex = index;
        InActiveBorder();
        InActiveCheck();
        // The index is used directly in border, check and the catalogue list, so it must be valid
        // for all three.
        border[index].SetActive(true);
        name.text = itemInfo.itemList[index].GetName();
        detail.text = itemInfo.itemList[index].GetDetail();
        //item is not picked
        if (PlayerPrefs.GetInt("Item" + index.ToString()) == 0)
        {
            Debug.Log("reset");
            check[index].SetActive(false);
            sell.SetActive(false);
            buy.SetActive(true);
            equip.SetActive(false);
            unEquip.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Item" + index.ToString()) == 1)
        {
            //item is picked -> can sell/buy/equip
            check[index].SetActive(true);
            sell.SetActive(true);
            buy.SetActive(true);
            equip.SetActive(true);
            unEquip.SetActive(false);
        }
        else if(PlayerPrefs.GetInt("Item" + index.ToString()) == 2)
        {
            ////item is picked -> can sell/buy/unEquip
            check[index].SetActive(true);
            sell.SetActive(true);
            buy.SetActive(true);
            equip.SetActive(false);
            unEquip.SetActive(true);
        }
        // Missing keys read as 0, so an item never bought shows a count of 0.
        ownTotal.text = PlayerPrefs.GetInt("ItemTotal" + index.ToString()).ToString();
    }
    /// <summary>
    /// buy item
    /// </summary>
    public void BuyItem()
    {
        SoundsManager.Instance.Click();
        int coin = PlayerPrefs.GetInt("Coin");
        int gem = PlayerPrefs.GetInt("Gem");
        // The price decides the currency: above 100 it is paid in coins, below 100 in gems. For
        // example, a price of 800 needs at least 800 coins, and a price of 10 needs at least 10
        // gems.
        if (coin >= itemInfo.itemList[currentItemIndex].GetPrice() && itemInfo.itemList[currentItemIndex].GetPrice() > 100 ||
            gem >= itemInfo.itemList[currentItemIndex].GetPrice() && itemInfo.itemList[currentItemIndex].GetPrice() < 100)
        {
            // Concatenating the int builds the same key as the ToString form used elsewhere.
            int total = PlayerPrefs.GetInt("ItemTotal" + currentItemIndex);
            total++;
            PlayerPrefs.SetInt("ItemTotal" + currentItemIndex, total);
            // Only a not-owned item becomes owned; an equipped item keeps state 2, so its slot
            // stays valid.
            if (PlayerPrefs.GetInt("Item" + currentItemIndex.ToString()) == 0)
            {
                PlayerPrefs.SetInt("Item" + currentItemIndex.ToString(), 1);
            }
            if (coin >= itemInfo.itemList[currentItemIndex].GetPrice() && itemInfo.itemList[currentItemIndex].GetPrice() > 100)
            {
                coin -= itemInfo.itemList[currentItemIndex].GetPrice();
                PlayerPrefs.SetInt("Coin", coin);
            }
            if (gem >= itemInfo.itemList[currentItemIndex].GetPrice() && itemInfo.itemList[currentItemIndex].GetPrice() < 100)
            {
                gem -= itemInfo.itemList[currentItemIndex].GetPrice();
                PlayerPrefs.SetInt("Gem", gem);
            }
            // Refocusing rereads the new state, so Sell and Equip appear after the first purchase.
            FocusItem(currentItemIndex); //for update button border
            UpdateCoinAndGem();
            UpdateItemInfo();
        }
    }
    /// <summary>
    /// sell item
    /// </summary>
    public void SellItem()
    {
        SoundsManager.Instance.Click();
        int coin = PlayerPrefs.GetInt("Coin");
        int gem = PlayerPrefs.GetInt("Gem");
        int total = PlayerPrefs.GetInt("ItemTotal" + currentItemIndex);
        total--;
        PlayerPrefs.SetInt("ItemTotal" + currentItemIndex, total);
        //if total is 0 -> not have item
        if (total == 0)
        {
            check[currentItemIndex].SetActive(false);
            // UnEquip runs first because it writes state 1 when it clears a slot; the next line
            // then overrides that with 0.
            UnEquip();
            PlayerPrefs.SetInt("Item" + currentItemIndex.ToString(), 0);
        }
        if (itemInfo.itemList[currentItemIndex].GetPrice() > 100)
        {
            // Selling refunds half the price by integer division, in the same currency the price
            // maps to: 800 returns 400 coins and 13 returns 6 gems.
            coin += itemInfo.itemList[currentItemIndex].GetPrice() / 2;
            PlayerPrefs.SetInt("Coin", coin);
        }
        if(itemInfo.itemList[currentItemIndex].GetPrice() < 100)
        {
            gem += itemInfo.itemList[currentItemIndex].GetPrice() / 2;
            PlayerPrefs.SetInt("Gem", gem);
        }
        FocusItem(currentItemIndex);
        UpdateCoinAndGem();
        UpdateItemInfo();
    }
    /// <summary>
    /// make all border to not be active
    /// </summary>
    private void InActiveBorder()
    {
        for (int i = 0; i < border.Length; i++)
        {
            border[i].SetActive(false);
        }
    }
    /// <summary>
    /// show check only for owned items
    /// </summary>
    private void InActiveCheck()
    {
        for(int i = 0; i < check.Length; i++)
        {
            // Any nonzero state, owned or equipped, shows the check mark.
            if (PlayerPrefs.GetInt("Item" + i.ToString()) != 0)
            {
                check[i].SetActive(true);
            }
            else
            {
                check[i].SetActive(false);
            }
        }
    }
    private void UpdateCoinAndGem()
    {
        coinText.text = string.Empty + PlayerPrefs.GetInt("Coin", 0);
        gemText.text = string.Empty + PlayerPrefs.GetInt("Gem", 0);
    }
    /// <summary>
    /// equip item
    /// </summary>
    public void Equip()
    {
        SoundsManager.Instance.Click();
        // Slots are tried in the order 0, 1, 2 and the item goes into the first empty one; if all
        // three are full, nothing is stored and the buttons stay as they were.
        for (int i = 0; i <= 2; i++)
        {
            //if used item to equip slot is None -> can equip
            if (PlayerPrefs.GetInt("ItemEquip" + i.ToString()) == 0)
            {
                // The slot stores index plus one so that 0 can mean empty; equipping item 3 writes
                // 4.
                PlayerPrefs.SetInt("ItemEquip" + i.ToString() , currentItemIndex + 1);
                PlayerPrefs.SetInt("Item" + currentItemIndex, 2);
                UpDateEquip();
                unEquip.SetActive(true);
                equip.SetActive(false);
                break;
            }
        }
        UpdateItemInfo();
    }
    /// <summary>
    /// update icon item if used is not None
    /// </summary>
    private void UpDateEquip()
    {
        // A slot shows its icon only when it holds an item, and the stored value minus one picks
        // the sprite from itemIcon.
        if (PlayerPrefs.GetInt("ItemEquip0") != 0)
        {
            itemIconEquip[0].gameObject.SetActive(true);
            totalText[0].gameObject.SetActive(true);
            SetEquip(0, PlayerPrefs.GetInt("ItemEquip0") - 1);
            Debug.Log("Equip");
        }
        else
        {
            // An empty slot hides its icon here; its count text is hidden by UpdateItemInfo or
            // UnEquip.
            itemIconEquip[0].gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("ItemEquip1") != 0)
        {
            itemIconEquip[1].gameObject.SetActive(true);
            totalText[1].gameObject.SetActive(true);
            SetEquip(1, PlayerPrefs.GetInt("ItemEquip1") - 1);
        }
        else
        {
            itemIconEquip[1].gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("ItemEquip2") != 0)
        {
            itemIconEquip[2].gameObject.SetActive(true);
            totalText[2].gameObject.SetActive(true);
            SetEquip(2, PlayerPrefs.GetInt("ItemEquip2") - 1);
        }
        else
        {
            itemIconEquip[2].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Set equip icon follow item
    /// </summary>
    /// <param name="equipIndex"></param>
    /// <param name="itemIndex"></param>
    public void SetEquip(int equipIndex, int itemIndex)
    {
        itemIconEquip[equipIndex].sprite = itemIcon[itemIndex];
    }
    /// <summary>
    /// cancel equip item
    /// </summary>
    public void UnEquip()
    {
        for (int i = 0; i <= 2; i++)
        {
            //find for item equiped and cancel it
            if (PlayerPrefs.GetInt("ItemEquip" + i.ToString()) == currentItemIndex + 1)
            {
                PlayerPrefs.SetInt("ItemEquip" + i.ToString(), 0);
                PlayerPrefs.SetInt("Item" + currentItemIndex, 1);
                UpDateEquip();
                unEquip.SetActive(false);
                equip.SetActive(true);
                totalText[i].gameObject.SetActive(false);
                break;
            }
        }
    }
    /// <summary>
    /// update item info
    /// </summary>
    private void UpdateItemInfo()
    {
        // Walks the three slots and shows each equipped item's icon and count.
        for (int i = 0; i < 3; i++)
        {
            Debug.Log("Item" + i + " " + PlayerPrefs.GetInt("ItemEquip" + i.ToString()) + " total :"  + PlayerPrefs.GetInt("ItemTotal" + (PlayerPrefs.GetInt("ItemEquip" + i.ToString()) - 1).ToString()));
            if (PlayerPrefs.GetInt("ItemEquip" + i.ToString()) != 0)
            {
                SetEquip(i, PlayerPrefs.GetInt("ItemEquip" + i.ToString()) - 1);
                totalText[i].gameObject.SetActive(true);
                totalText[i].text = PlayerPrefs.GetInt("ItemTotal" + (PlayerPrefs.GetInt("ItemEquip" + i.ToString()) - 1).ToString()).ToString();
            }
            else
            {
                itemIconEquip[i].gameObject.SetActive(false);
                totalText[i].gameObject.SetActive(false);
            }
            //if have not total this item -> cancel item
            if (PlayerPrefs.GetInt("ItemTotal" + (PlayerPrefs.GetInt("ItemEquip" + i.ToString()) - 1).ToString()) == 0)
            {
                UnEquipByIndex(i);
            }
        }
        //check item total if total = 0 -> mark item as not owned
        for (int i = 0; i < 8; i++)
        {
            if (PlayerPrefs.GetInt("ItemTotal" + i.ToString()) == 0)
            {
                check[i].SetActive(false);
                PlayerPrefs.SetInt("Item" + i.ToString() , 0);
            }
        }
    }
    /// <summary>
    /// cancel item by index
    /// </summary>
    /// <param name="index"></param>
    public void UnEquipByIndex(int index)
    {
        // The slot holds the item index plus one; 0 means there is nothing to clear.
        int itemIndex = PlayerPrefs.GetInt("ItemEquip" + index.ToString());
        if (itemIndex != 0)
        {
            PlayerPrefs.SetInt("ItemEquip" + index.ToString(), 0);
            PlayerPrefs.SetInt("Item" + (itemIndex - 1), 1);
            UpDateEquip();
            // UpdateItemInfo calls back into this method, but the slot is already 0 by then, so
            // that inner call returns without clearing anything more.
            UpdateItemInfo();
            // Refreshes the panel for the focused item, which may not be the one just removed from
            // the slot.
            FocusItem(currentItemIndex);
        }
    }
}
