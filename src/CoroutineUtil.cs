using UnityEngine;
using System.Collections;

/// <summary>
/// Waits that count unscaled time, so they still end while the game is paused with timeScale 0.
/// </summary>
public static class CoroutineUtil
{
    public static IEnumerator WaitForRealSeconds(float time)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }
}
