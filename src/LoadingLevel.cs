/*
 * Restores normal time, waits five seconds, then loads the map scene for the saved mode's saved
 * level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingLevel : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // WaitForSeconds uses scaled time, so a leftover scale of 0 would stall the load.
        Time.timeScale = 1;
        StartCoroutine(LoadLevel());
    }
	
	// Update is called once per frame
	void Update()
    {

    }
    IEnumerator LoadLevel()
    {
        yield return new WaitForSeconds(5f);
        var mode = PlayerPrefs.GetString("LevelMode");
        var currentLevel = PlayerPrefs.GetInt(mode + "Level" );
        // Levels cycle in fours: level 5 gives 1 (map 1), level 4 gives 0 (map 2), and level 7
        // gives 3 (boss map).
        var modeLevel = currentLevel % 4;
        if (modeLevel == 1 || modeLevel == 2)
        {
            Application.LoadLevel("Map" + mode + "1");
        }
        else if (modeLevel == 0)
        {
            Application.LoadLevel("Map" + mode + "2");
        }
        else if (modeLevel == 3)
        {
        Application.LoadLevel("Map" + mode + "Boss");
        }

    }
}
