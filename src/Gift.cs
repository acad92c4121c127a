/*
 * A reward pickup that passes its giftIndex to UIManager.GetItem and plays the collect sound when
 * the player touches it, then hides itself. On levels whose stored number mod 4 is 3, it slides
 * toward the player by up to 0.1 units per frame.
 */
using UnityEngine;

public class Gift : MonoBehaviour
{
    public int giftIndex;
    public SpriteRenderer sprite;
    UIManager uiManager;

    private GameObject character;
    string levelMode;
    int levelIndex;

    // Use this for initialization
    void Start()
    {
        uiManager = FindObjectOfType(typeof(UIManager)) as UIManager;

        this.character = GameObject.FindGameObjectWithTag("Policeman");
        this.levelMode = PlayerPrefs.GetString("LevelMode");
        // Level 11 gives 3 here, which enables the pull toward the player in Update.
        this.levelIndex = PlayerPrefs.GetInt(levelMode + "Level") % 4;
    }

    // Update is called once per frame
    void Update()
    {
        int sortingOrder = -Mathf.RoundToInt(transform.position.y * 100f);
        sprite.sortingOrder = sortingOrder + 10;

        if (levelIndex == 3)
        {
            transform.position = Vector3.MoveTowards(transform.position, character.transform.position, 0.1f);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Policeman")
        {
            uiManager.GetItem(this.giftIndex);
            SoundsManager.Instance.PlayItemCollect();
            gameObject.SetActive(false);
        }
    }
}
