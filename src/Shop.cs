/*
 * Runs the shop panel's four tabs: character, weapon, coin purchase and item. Each Open method
 * whitens all tab images, hides all four panels, then tints its own tab blue and shows its panel,
 * so one panel is visible afterwards. Start opens the weapon tab. Closing restores the banner that
 * Map.ShowShop hid and refreshes the map's coin and gem labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    public GameObject ShopObj;
    public GameObject CharacterObj;
    public GameObject WeaponObj;
    public GameObject BuyCoinObj;
    public GameObject ItemObj;
    public Image CharacterImage;
    public Image WeaponImage;
    public Image BuyCoinImage;
    public Image ItemImage;
    public AudioSource audioShop;
    public AudioClip clickUIClip;
    private bool enableSound = false;
    public Map mapController;


    void Start()
    {
        OpenWeapon();
    }

    void Update()
    {

    }

    public void CloseShop()
    {
        SoundsManager.Instance.ClickBack();
	    AdsControl.Instance.ShowBannerAds();
        mapController.UpdateCoinAndGems();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// DeActiveColorPopUp must run before the blue tint, or the chosen tab would turn white again;
    /// the same order holds in every Open method.
    /// </summary>
    public void OpenCharacter()
    {
        SoundsManager.Instance.Click();
        DeActiveColorPopUp();
        CharacterImage.color = Color.blue;
        DeActivePopUp();
        CharacterObj.SetActive(true);
    }

    public void OpenWeapon()
    {
        SoundsManager.Instance.Click();
        DeActiveColorPopUp();
        WeaponImage.color = Color.blue;
        DeActivePopUp();
        WeaponObj.SetActive(true);
    }

    public void OpenBuyCoin()
    {
        SoundsManager.Instance.Click();
        DeActiveColorPopUp();
        BuyCoinImage.color = Color.blue;
        DeActivePopUp();
        BuyCoinObj.SetActive(true);
    }

    public void OpenItem()
    {
        SoundsManager.Instance.Click();
        DeActiveColorPopUp();
        ItemImage.color = Color.blue;
        DeActivePopUp();
        ItemObj.SetActive(true);
    }

    private void DeActivePopUp()
    {
        SoundsManager.Instance.Click();

        CharacterObj.SetActive(false);
        WeaponObj.SetActive(false);
        BuyCoinObj.SetActive(false);
        ItemObj.SetActive(false);
    }

    private void DeActiveColorPopUp()
    {
        SoundsManager.Instance.Click();
        CharacterImage.color = Color.white;
        WeaponImage.color = Color.white;
        BuyCoinImage.color = Color.white;
        ItemImage.color = Color.white;
    }
}
