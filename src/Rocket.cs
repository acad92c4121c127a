/*
 * Flies a rocket horizontally in its facing direction and destroys it once it is more than 12
 * units from the camera in x. When it touches a collider tagged Zoombie, it spawns the bomb prefab
 * in its place and destroys itself.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {
    public GameObject bomb;
    private float offset;
    public float moveSpeed = 20.0f;
    public bool faceRight = true;
    // Use this for initialization
    void Start() {
        var scale = transform.localScale;
        if (faceRight) {
            transform.localScale = scale;

        } else {
            // Mirrors the sprite for left-facing rockets. faceRight must be set before Start runs,
            // as PolicemanGun does right after Instantiate.
            transform.localScale = new Vector3(-scale.x, scale.y, scale.z);

        }
    }

    // Update is called once per frame
    void Update() {
        if (faceRight) {
            offset = Time.deltaTime * moveSpeed;
            transform.position = new Vector3(transform.position.x + offset, transform.position.y, transform.position.z);
        } else {
            offset = Time.deltaTime * moveSpeed;
            transform.position = new Vector3(transform.position.x - offset, transform.position.y, transform.position.z);
        }
        var distance = Mathf.Abs(Camera.main.transform.position.x - transform.position.x);
        if (distance > 12.0f) {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider col) {
        if (col.gameObject.tag == "Zoombie") {
            Instantiate(bomb, this.transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
