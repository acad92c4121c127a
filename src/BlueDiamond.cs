/*
 * A gem pickup that adds one to the stored Gem total and to UIManager.earnGem when the player
 * touches it, then refreshes the UI and hides itself. On levels whose stored number mod 4 is 3, it
 * also moves toward the player every frame.
 */
using UnityEngine;

public class BlueDiamond : MonoBehaviour
{
    public UIManager uiManager;
    public SpriteRenderer sprite;

    GameObject character;
    string levelMode;
    int levelIndex;

    // Use this for initialization
    void Start()
    {
        uiManager = FindObjectOfType(typeof(UIManager)) as UIManager;

        this.character = GameObject.FindGameObjectWithTag("Policeman");
        this.levelMode = PlayerPrefs.GetString("LevelMode");
        // The level number comes from a key built from the stored mode; a stored level of 7 gives
        // 3 and turns on the pull toward the player.
        this.levelIndex = PlayerPrefs.GetInt(levelMode + "Level") % 4;
    }

    // Update is called once per frame
    void Update()
    {
        int sortingOrder = -Mathf.RoundToInt(transform.position.y * 100f);
        // The +10 draws pickups above a boss standing at the same height, since the boss uses +1.
        sprite.sortingOrder = sortingOrder + 10;

        if (levelIndex == 3)
        {
            // Moves at most 0.1 units per frame, not scaled by deltaTime.
            transform.position = Vector3.MoveTowards(transform.position, character.transform.position, 0.1f);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Policeman")
        {
            int totalGem = PlayerPrefs.GetInt("Gem", 0);
            totalGem++;
            PlayerPrefs.SetInt("Gem", totalGem);
            UIManager.earnGem++;
            uiManager.SetCoinAndGems();

            gameObject.SetActive(false);

            SoundsManager.Instance.PlayItemCollect();
        }
    }
}
