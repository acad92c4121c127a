using UnityEngine;

/// <summary>
/// Walks to the Policeman and hits him once per coolDownAttack while touching him; a zombie with a
/// bomb explodes on reaching him instead. Bullets, the stick and bombs take its life, and at 0 it
/// dies once, counted as a kill.
/// </summary>
public class Zoombie : MonoBehaviour
{
    public float moveSpeed = 1f;
    public float life = 1f;
    public float damage = 0.1f;
    public float coolDownAttack = 1f;
    public GameObject bomb;
    public SpriteRenderer sprite;

    private GameObject policeman;
    private float attackTimer;
    private bool inPool;
    private bool isDie;

    // Use this for initialization
    void Start()
    {
        policeman = GameObject.FindGameObjectWithTag("Policeman");
        attackTimer = coolDownAttack;
    }

    // Update is called once per frame
    void Update()
    {
        if (isDie)
            return;

        attackTimer += Time.deltaTime;

        Vector3 position = this.transform.position;
        Vector3 target = new Vector3(policeman.transform.position.x, policeman.transform.position.y, position.z);
        position = Vector3.MoveTowards(position, target, moveSpeed * Time.deltaTime);
        // Depth follows y so zombies lower on screen sit in front.
        position.z = position.y;
        this.transform.position = position;

        int sortingOrder = -Mathf.RoundToInt(position.y * 100f);
        sprite.sortingOrder = sortingOrder + 1;

        //face toward the character
        Vector3 scale = this.transform.localScale;
        float size = scale.x < 0 ? -scale.x : scale.x;
        scale.x = (position.x < policeman.transform.position.x) ? -size : size;
        this.transform.localScale = scale;
    }

    /// <summary>
    /// Marks a zombie that ZoombieGenerate counts in ZoombieTotal.
    /// </summary>
    public void SetInPool(bool inPool)
    {
        this.inPool = inPool;
    }

    void OnTriggerEnter(Collider col)
    {
        if (isDie)
            return;

        if (col.gameObject.tag == "Bullet")
        {
            Damage(col.gameObject.GetComponent<Bullet>().damage);
        }
        else if (col.gameObject.tag == "Stick")
        {
            Damage(0.5f);
        }
        else if (col.gameObject.tag == "Bomb")
        {
            Damage(1f);
        }
        else if (col.gameObject.tag == "Policeman")
        {
            if (bomb != null)
            {
                Explode();
            }
            else if (attackTimer >= coolDownAttack)
            {
                Attack(col.gameObject);
            }
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (isDie || bomb != null)
            return;

        if (col.gameObject.tag == "Policeman" && attackTimer >= coolDownAttack)
        {
            Attack(col.gameObject);
        }
    }

    void Attack(GameObject target)
    {
        target.GetComponent<PoliceMan>().Damage(damage);
        attackTimer = 0f;
    }

    /// <summary>
    /// The bomb does the damage; the zombie leaves the pool without counting as a kill.
    /// </summary>
    void Explode()
    {
        isDie = true;
        Instantiate(bomb, transform.position, transform.rotation);
        SoundsManager.Instance.PlayBomb();

        if (inPool)
            ZoombieGenerate.ZoombieTotal -= 1;

        Destroy(gameObject);
    }

    void Damage(float value)
    {
        life -= value;

        if (life <= 0 && !isDie)
        {
            isDie = true;
            UIManager.zoombieKilled += 1;

            if (inPool)
                ZoombieGenerate.ZoombieTotal -= 1;

            Destroy(gameObject);
        }
    }
}
