/*
 * Spawns zombies beside the Policeman-tagged object. One spawns at Start, then another each time a
 * random wait of 0.5 to 4 seconds runs out, as long as the static ZoombieTotal stays below
 * ZoomBieTotalMax. Start resets ZoombieTotal and chooses prefabs from the saved level number
 * modulo 4. Even values use the first normal and bomb entries and odd values use the second, while
 * knife zombies always use the first.
 */
using UnityEngine;

public class ZoombieGenerate : MonoBehaviour {
	public GameObject[] ZoombieList;
	public GameObject[] ZoombieBombList;
	public GameObject[] ZoombieKnifeList;
	public int ZoomBieTotalMax = 4;
	public float distance;
	private GameObject policeman;
	private GameObject Zoombie;
	private GameObject ZoombieBomb;
	private GameObject ZoombieKnife;
	private bool isGenerateZoombie;
	private int random;
	private float timeWaiting;
	private float currentTimeWaiting;
	public static int ZoombieTotal;
	public int levelIndex;
	void Start () {
		policeman = GameObject.FindGameObjectWithTag("Policeman");
		timeWaiting = Random.Range(1f, 5f);
		currentTimeWaiting = timeWaiting;
		ZoombieTotal = 0;

    string levelMode = PlayerPrefs.GetString("LevelMode");

    levelIndex = PlayerPrefs.GetInt(levelMode + "Level") % 4;

    if (levelIndex % 2 == 0) {
		  Zoombie = ZoombieList[0];
		  ZoombieBomb = ZoombieBombList[0];
		  ZoombieKnife = ZoombieKnifeList[0];
    }
    else {
		  Zoombie = ZoombieList[1];
		  ZoombieBomb = ZoombieBombList[1];
		  ZoombieKnife = ZoombieKnifeList[0];
    }


		SpawnZoombie();
		timeWaiting = Random.Range(0.5f, 4f);
		currentTimeWaiting = timeWaiting;
	}

	// Update is called once per frame
	void Update () {
		currentTimeWaiting -= Time.deltaTime;
		// At the cap the countdown keeps going negative, so a spawn happens on the first frame
		// ZoombieTotal is below the cap again.
		if(currentTimeWaiting <= 0 && ZoombieTotal < ZoomBieTotalMax) {
			timeWaiting = Random.Range(0.5f, 4f);
			currentTimeWaiting = timeWaiting;
			SpawnZoombie();
		}
	}

	void SpawnZoombie () {
		// Float Random.Range returns a value between the two bounds whichever is larger, so Y lies
		// from -3.77 to -0.55. Z is set to the same value.
		float posY = Random.Range(-0.55f, -3.77f);
		float posOffset = -1;
		// Random.Range(0, 2) yields 0 or 1, which places the spawn distance units left or right of
		// the player with equal chance.
		if(Random.Range(0, 2) == 1) {
			posOffset = -1;
		}
		else {
			posOffset = 1;
		}
		Vector3 newPos = new Vector3(policeman.transform.position.x + posOffset * distance, posY, posY);

    // Of the values 0 to 8, 7 and 8 give a knife zombie, 5 and 6 a bomb zombie, and 0 to 4 a
    // normal one. That makes the chances 2/9, 2/9 and 5/9.
    int zoombieRandom = Random.Range(0, 9);

    GameObject zoom = null;

    if (zoombieRandom >= 7 && zoombieRandom < 9) {
      zoom = (GameObject) Instantiate (ZoombieKnife, newPos,
      this.transform.rotation);
    }
    else if (zoombieRandom >= 5 && zoombieRandom < 7) {
      zoom = (GameObject) Instantiate (ZoombieBomb, newPos,
      this.transform.rotation);
    }
    else {
      zoom = (GameObject) Instantiate (this.Zoombie, newPos,
      this.transform.rotation);
    }

			zoom.GetComponent<Zoombie>().SetInPool(true);
		
		ZoombieTotal ++;
	}
}
