/*
 * A breakable box that loses 0.25 life per Bullet or Stick hit, plays a squash animation and shows
 * its life bar. At zero it spawns an explosion and a coin, adds one to
 * GameManager.currentItemToDestroyOrCollect and hides itself. Revert sets life back to full and
 * hides the bar.
 */
using UnityEngine;
using System.Collections;

public class ItemLevel : MonoBehaviour
{
    public SpriteRenderer sprite;
    public GameObject box;
    public LifeBar lifeBar;
    private float life;
    public GameObject coinItem;
    public GameObject explosion;

    // Use this for initialization
    void Start()
    {
        this.life = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        int sortingOrder = -Mathf.RoundToInt(transform.position.y * 100f);
        sprite.sortingOrder = sortingOrder + 10;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Bullet" || col.gameObject.tag == "Stick")
        {
            this.HitDamage(0.25f);
        }

        // Bullets are destroyed on contact in every case, whatever life the box has left.
        if (col.gameObject.tag == "Bullet")
        {
            Destroy(col.gameObject);
        }
    }

    /// <summary>
    /// Life starts at 1, so the fourth hit brings it to exactly 0, since 0.25 is exact in binary.
    /// The break check in the same call then fires, and the box breaks on hit four.
    /// </summary>
    void HitDamage(float _damage)
    {
        if (life > 0)
        {
            StartCoroutine(Scale());

            this.lifeBar.gameObject.SetActive(true);
            this.life -= _damage;
            lifeBar.SetValue(life);
        }

        if (life <= 0)
        {
            Instantiate(explosion, transform.position, transform.rotation);
            GameManager.currentItemToDestroyOrCollect++;
            int randomNumber = Random.Range(0, 50);
            Instantiate(coinItem, transform.position, transform.rotation);
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shrinks the box through 1.00, 0.98, 0.96, 0.94 and 0.92, grows it through 0.90 to 0.98, then
    /// snaps it to 1, waiting 0.01 s between steps.
    /// </summary>
    IEnumerator Scale()
    {
        float value = 1f;
        int i = 0;
        while (i < 5)
        {
            this.box.transform.localScale = new Vector3(value, value, 1);
            value -= 0.02f;
            yield return new WaitForSeconds(0.01f);
            i += 1;
        }

        i = 0;
        while (i < 5)
        {
            this.box.transform.localScale = new Vector3(value, value, 1);
            value += 0.02f;
            yield return new WaitForSeconds(0.01f);
            i += 1;
        }
        this.box.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Changes only life and the bar's visibility; the object's active state is left as it is.
    /// </summary>
    public void Revert()
    {
        life = 1f;
        this.lifeBar.gameObject.SetActive(false);
    }
}
