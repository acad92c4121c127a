using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Keeps the level's progress: the boss killed, the crates broken or red diamonds collected, and
/// the kills. When the scene's goal is met it waits clearDelay seconds, so the boss's drops can
/// reach the Policeman, then shows the clear screen. A target of 0 is not used.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static bool killedTheBoss;
    public static int currentItemToDestroyOrCollect;
    public string levelMode;
    public Text giftText;
    public UIManager uiManager;
    public int itemTarget;
    public int killTarget;
    public float clearDelay = 3f;

    private bool isClearing;

    // Use this for initialization
    void Start()
    {
        killedTheBoss = false;
        currentItemToDestroyOrCollect = 0;
        isClearing = false;

        levelMode = PlayerPrefs.GetString("LevelMode");
    }

    // Update is called once per frame
    void Update()
    {
        if (isClearing)
            return;

        if (killedTheBoss
            || (itemTarget > 0 && currentItemToDestroyOrCollect >= itemTarget)
            || (killTarget > 0 && UIManager.zoombieKilled >= killTarget))
        {
            isClearing = true;
            StartCoroutine(ClearLevel());
        }
    }

    IEnumerator ClearLevel()
    {
        yield return new WaitForSeconds(clearDelay);
        uiManager.ShowLevelClear();
    }

    public void NextLevel()
    {
        int level = PlayerPrefs.GetInt(levelMode + "Level");
        PlayerPrefs.SetInt(levelMode + "Level", level + 1);
    }

    public void CollectedGift(string message)
    {
        StartCoroutine(ShowGift(message));
    }

    /// <summary>
    /// Waits in real seconds so the message also goes away while paused.
    /// </summary>
    IEnumerator ShowGift(string message)
    {
        giftText.gameObject.SetActive(true);
        giftText.text = message;

        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(2f));

        giftText.gameObject.SetActive(false);
    }
}
