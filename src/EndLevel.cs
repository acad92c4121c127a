using UnityEngine;

/// <summary>
/// Sits at the end of a map section. When the Policeman reaches the active one, MapGenerate moves
/// the section behind ahead; ResetItem brings back the section's crates when it is reused.
/// </summary>
public class EndLevel : MonoBehaviour
{
    public bool active;
    public ItemLevel[] items;

    public void ResetItem()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].gameObject.SetActive(true);
            items[i].Revert();
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (active && col.gameObject.tag == "Policeman")
        {
            FindObjectOfType<MapGenerate>().IncreaseMap();
        }
    }
}
