/*
 * A coin pickup that plays a sound when the player touches it, adds a random amount to the stored
 * Coin total, counts the pickup, refreshes the UI and hides itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    public UIManager uiManager;
    public SpriteRenderer sprite;

    // Use this for initialization
    void Start()
    {
        uiManager = FindObjectOfType(typeof(UIManager)) as UIManager;
    }

    // Update is called once per frame
    void Update()
    {
        int sortingOrder = -Mathf.RoundToInt(transform.position.y * 100f);
        sprite.sortingOrder = sortingOrder + 10;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Policeman")
        {
            SoundsManager.Instance.PlayCoinCollect();
            IncreaseCoin();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Loads the stored total and adds a random 4 to 6, since the int overload of Random.Range
    /// excludes 7, then saves it and refreshes the UI.
    /// </summary>
    private void IncreaseCoin()
    {
        //Load total coin
        int totalCoin = PlayerPrefs.GetInt("Coin");

        //Gen coin increase
        int coinIncrease = Random.Range(4, 7);

        //Cal new coin
        totalCoin += coinIncrease;
        // earnCoin rises by one per pickup, not by the number of coins added.
        UIManager.earnCoin++;

        PlayerPrefs.SetInt("Coin", totalCoin);

        uiManager.SetCoinAndGems();
    }
}
