using UnityEngine;

/// <summary>
/// Holds a zombie reference but does nothing yet.
/// </summary>
public class Hole : MonoBehaviour
{
    public GameObject zoombie;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void GenZoomBie()
    {
    }
}
