using UnityEngine;

/// <summary>
/// Spawns one woodBox each time the Policeman comes within 10 units behind this spawner on x, and
/// allows another once the Policeman passes it.
/// </summary>
public class ItemGenerate : MonoBehaviour
{
    public GameObject woodBox = null;

    /// <summary>
    /// Found by tag in Start; Update assumes an object tagged "Policeman" exists.
    /// </summary>
    private GameObject policeman = null;
    private bool isGenItem = false;

    // Use this for initialization
    void Start()
    {
        //get police obj
        policeman = GameObject.FindGameObjectWithTag("Policeman");
        isGenItem = false;
    }
    // Update is called once per frame
    void Update()
    {
        //define pos before generate item for police
        if (transform.position.x - policeman.transform.position.x <= 10f)
        {
            if (transform.position.x - policeman.transform.position.x >= 0f && isGenItem == false)
            {
                // use prefabs
                Instantiate(woodBox, transform.position, transform.rotation);
                isGenItem = true;
                return;
            }
        }
        // The gap reaches 0 or less once the Policeman is at or past the spawner, which allows the
        // next pass to spawn again.
        if (transform.position.x - policeman.transform.position.x <= 0f)
        {
            //reset generate
            isGenItem = false;
        }
    }
}
