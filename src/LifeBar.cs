using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar that shows a value from 0 to 1 as the fill of its image.
/// </summary>
public class LifeBar : MonoBehaviour
{
    public Image bar;

    public void SetValue(float value)
    {
        bar.fillAmount = value;
    }
}
