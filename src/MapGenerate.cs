/*
 * Recycles three map segments as an endless strip: preMap, currentMap and nextMap rotate on each
 * IncreaseMap, and only the current segment's EndLevel is active.
 */
using UnityEngine;

public class MapGenerate : MonoBehaviour {

    public GameObject map1;
    public GameObject map2;
    public GameObject map3;

    private GameObject preMap;
    private GameObject currentMap;
    private GameObject nextMap;

    void Start()
    {
        preMap = map1;
        currentMap = map2;
        nextMap = map3;
       
        SetActiveCollider();
    }

    void Update()
    {
    }

    /// <summary>
    /// The segment left behind moves forward along x by a fixed 94.4, becomes nextMap and has its
    /// items reset.
    /// </summary>
    public void IncreaseMap()
    {
        preMap.transform.parent.position = new Vector3(preMap.transform.parent.position.x + 94.4f, preMap.transform.parent.position.y, preMap.transform.parent.position.z);
        GameObject tempMap = currentMap;
        currentMap = nextMap;
        nextMap = preMap;

        preMap = tempMap;
        SetActiveCollider();
        nextMap.GetComponent<EndLevel>().ResetItem();
    }

    void SetActiveCollider()
    {
        currentMap.GetComponent<EndLevel>().active = true;
        preMap.GetComponent<EndLevel>().active = false;
        nextMap.GetComponent<EndLevel>().active = false;

    }
}
