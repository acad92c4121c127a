/*
 * Drives a melee boss that chases the object tagged Policeman, attacks on a timer while their
 * triggers overlap, and takes damage from Stick, Bullet and Bomb triggers. Update runs a small
 * state machine over _state. Trigger callbacks and the WaitForAttack coroutine change that state
 * and the shared flags isAttacking, touchCharacter and humanAlreadyTakeDamage. Damage lowers life,
 * shows the life bar and sends zombie waves at two life thresholds. At zero it starts Die, which
 * records the kill, plays the death clip, raises the two die events, drops loot and destroys the
 * boss. Update relies on the player, spawner and renderer references cached in Start.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;

public class BladingBoss : MonoBehaviour
{
    private GameObject policeman;
    private Vector3 offset;
    private Vector3 moveDirection;
    /// <summary>
    /// Horizontal knockback speed, set to plus or minus hitMoveSpeed so it points away from the
    /// player; only the Hitting state applies it.
    /// </summary>
    private float hitDirection;
    private Vector3 _position;
    private float moveSpeed;
    private enum STATE
    {
        WaitingToMove,
        Dying,
        Hitting,
        Moving,
        Attacking,
    }
    public float moveSpeedMax;
    public float hitMoveSpeed = 0.5f;
    public float life = 1f;
    public GameObject blood;
    public GameObject bulletBlood;
    public GameObject damageBlood;
    /// <summary>
    /// Seconds of swing time that must build up in the Attacking state before the player takes 0.2
    /// damage.
    /// </summary>
    private float coolDownAttack = 1.6f;
    private float attackTimer;

    private bool isDie;
    public LifeBar lifeBar;
    public GameObject coinItem;
    public GameObject gemItem;
    public GameObject[] gift;

    private STATE _state;
    public AudioSource audio;
    public AudioClip dieSfx;

    [Header("Animation Spine")]
    private SkeletonAnimation skeletonAnimation;

    public string fightAnimation = "ATTACK";
    public string dieAnimation = "DIE";
    public string idleAnimation = "IDLE";
    public string hitAnimation = "hit";
    public string walkAnimation = "WALK";

    private string currentAnimation = string.Empty;

    private MeshRenderer meshRenderer;

    private bool firstTouchCharacter;
    /// <summary>
    /// True while a Policeman or Stick trigger overlaps; WaitForAttack reads it to decide whether
    /// to swing again.
    /// </summary>
    private bool touchCharacter;
    /// <summary>
    /// True for the length of one swing; while set it blocks chasing, a second swing from
    /// OnTriggerEnter and the hit animation.
    /// </summary>
    private bool isAttacking;

    /// <summary>
    /// Set once the current swing sequence has dealt its damage, so it hurts the player at most
    /// once until AnimationAttack clears it.
    /// </summary>
    private bool humanAlreadyTakeDamage;

    /// <summary>
    /// Counts Stick and Bullet hits so that the hit animation plays on every seventh one.
    /// </summary>
    private int hitCountNumber;

    public delegate void OnStartDieDelegate();
    public event OnStartDieDelegate OnStartDie;

    public delegate void OnFinishDieDelegate();
    public event OnFinishDieDelegate OnFinishDie;

    private GameObject zombieSpawner;

    /// <summary>
    /// Each flag lets one zombie wave fire for its threshold, 0.7 and 0.4 life.
    /// </summary>
    private bool passCheckPoint1;
    private bool passCheckPoint2;

    // Use this for initialization
    void Start()
    {
        // Cache a reference to the Policeman gameObject by using FindGameObjectWithTag
        policeman = GameObject.FindGameObjectWithTag("Policeman");
        zombieSpawner = GameObject.Find("ZombieSpawnerByBoss");
        this._state = STATE.Moving;
        isDie = false;
        this.moveSpeed = this.moveSpeedMax;

        this.skeletonAnimation = gameObject.transform.GetComponentInChildren<SkeletonAnimation>();

        meshRenderer = gameObject.transform.GetComponentInChildren<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Offset = difference to the Policeman position

        this.offset = new Vector3(policeman.transform.position.x, policeman.transform.position.y,
                                  policeman.transform.position.z) - transform.position;

        // The offset is still refreshed after death, but nothing else in Update runs once Die has
        // set isDie.
        if (isDie)
            return;

        switch (this._state)
        {
            case STATE.WaitingToMove:
                attackTimer = 0f;
                this.AnimationIdle();
                break;

            case STATE.Hitting:
                attackTimer = 0f;

                // Hitting slides the boss along x by hitDirection units per second, with no
                // vertical movement and no animation change.
                this._position = this.transform.position;
                this._position.x += this.hitDirection * Time.deltaTime;

                this.transform.position = this._position;
                break;

            case STATE.Attacking:
                // Zeroing the speed keeps the boss parked; OnTriggerExit restores moveSpeedMax.
                this.moveSpeed = 0;

                // The timer grows only during a swing that has not landed yet, and it carries
                // across back-to-back swings. If each swing lasts 0.8 s of real time, the 1.6 s
                // cooldown is reached during the second swing. After that, humanAlreadyTakeDamage
                // holds the timer at zero until the next AnimationAttack clears the flag.
                if (isAttacking && !humanAlreadyTakeDamage)
                {
                    attackTimer = attackTimer + Time.deltaTime;
                }

                if (humanAlreadyTakeDamage)
                    attackTimer = 0f;

                if (attackTimer >= coolDownAttack)
                {
                    attackTimer = 0f;
                    policeman.GetComponent<PoliceMan>().Damage(0.2f);
                    humanAlreadyTakeDamage = true;
                }

                break;

            case STATE.Moving:
                attackTimer = 0f;

                // If the player leaves mid-swing, OnTriggerExit has already set Moving, and this
                // holds the boss in place until WaitForAttack ends the swing.
                if (isAttacking)
                {
                    return;
                }

                // The offset is not normalized, so speed scales with distance. With moveSpeed 0.5
                // and the player 4 units away, the boss moves 2 units per second and slows as it
                // closes in.
                this.moveDirection = this.offset;

                this.AnimationRun();

                this._position = this.transform.position;
                this._position += this.moveDirection * this.moveSpeed * Time.deltaTime;
                // Copying y into z ties depth to vertical position.
                this._position.z = this._position.y;

                this.transform.position = this._position;

                // Lower objects get higher orders and draw on top; at y = 1.234 the base order is
                // -123 and the boss gets -122.
                int sortingOrder = -Mathf.RoundToInt(_position.y * 100f);
                meshRenderer.sortingOrder = sortingOrder + 1;

                //face toward the character
                if (this.transform.position.x < policeman.transform.position.x)
                {
                    this.Flip(true);
                }
                else
                {
                    this.Flip(false);
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Lets outside code park the boss in WaitingToMove, which idles and clears the timer, or
    /// release it back to Moving; moveSpeed is left unchanged.
    /// </summary>
    public void Stop(bool inStop)
    {
        if (inStop)
        {
            this._state = STATE.WaitingToMove;
        }
        else
            this._state = STATE.Moving;

    }

    /// <summary>
    /// Fixed magnitudes replace the scale read first, so the boss always ends at 1.5; a negative x
    /// mirrors it, and the life bar object gets the same scale.
    /// </summary>
    void Flip(bool faceRight)
    {
        Vector3 newScale = this.transform.localScale;
        if (faceRight == true)
        {
            newScale = new Vector3(-1.5f, 1.5f, 1f);
        }
        else
        {
            newScale = new Vector3(1.5f, 1.5f, 1f);
        }
        this.transform.localScale = newScale;

        this.lifeBar.gameObject.transform.localScale = newScale;
    }

    /// <summary>
    /// Runs every physics step while overlapping, so touchCharacter stays true for as long as
    /// contact lasts, not just on entry.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Policeman" || col.gameObject.tag == "Stick")
        {
            if (!isDie)
                touchCharacter = true;
        }
    }

    /// <summary>
    /// Only one branch runs per contact, and every branch is ignored after death.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Policeman" && !isDie)
        {
            firstTouchCharacter = true;
            _state = STATE.Attacking;
            // A swing already in progress keeps its coroutine; starting another here would run a
            // second WaitForAttack loop alongside it.
            if (!isAttacking)
            {
                this.AnimationAttack();
            }
        }
        else if (col.gameObject.tag == "Stick" && !isDie)
        {
            StartCoroutine(this.HideBlood());

            // Knockback points away from the player: with the player to the right, hitDirection is
            // -hitMoveSpeed.
            this.hitDirection = (policeman.transform.position.x > this.transform.position.x) ? -hitMoveSpeed : hitMoveSpeed;
            this.CheckHit();
            // A stick hit costs 0.005, so 200 hits empty a full life of 1.
            Damage(0.005f);
        }
        else if (col.gameObject.tag == "Bullet" && !isDie)
        {
            this.hitDirection = (policeman.transform.position.x > this.transform.position.x) ? -hitMoveSpeed : hitMoveSpeed;
            this.CheckHit();
            // Bullet damage is divided by 30 before it is taken from life.
            Damage(col.gameObject.GetComponent<Bullet>().damage / 30);
        }
        else if (col.gameObject.tag == "Bomb" && !isDie)
        {
            // Bombs lower life without a knockback direction, a hit count or a blood flash.
            Damage(0.05f);
        }
    }

    private void CheckHit()
    {
        this.hitCountNumber++;
        // The counter advances on every hit, even mid-swing, so a seventh hit that lands during an
        // attack skips the animation and the next chance is the fourteenth.
        if (!isAttacking && this.hitCountNumber % 7 == 0)
        {
            this.AnimationHit();
        }
    }

    void Damage(float damage)
    {
        // While life stays above zero, the bar is updated and the thresholds are checked. The
        // first drop to zero or below starts Die. Die sets isDie before its first yield, so the
        // flag is already true when StartCoroutine returns, and later calls cannot start it twice.
        life -= damage;
        if (life > 0)
        {
            this.lifeBar.gameObject.SetActive(true);
            this.lifeBar.SetValue(life);
            CheckSpawnZombies();
        }
        else if (!isDie)
        {
            this.lifeBar.gameObject.SetActive(false);
            _state = STATE.Dying;
            StartCoroutine(Die());
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Policeman" || col.gameObject.tag == "Stick")
        {
            if (!isDie)
            {
                // Attacking set moveSpeed to zero, so leaving contact restores full speed and
                // resumes the chase.
                this.moveSpeed = moveSpeedMax;
                _state = STATE.Moving;
                touchCharacter = false;
            }
        }
    }

    private void CheckSpawnZombies()
    {
        bool isSpawnZombies = false;
        // The lower threshold is tested first. One hit that drops life from 0.72 to 0.38 fires
        // only the 0.4 wave. The 0.7 wave then never fires, because life no longer falls in its
        // band.
        if (life <= 0.4f)
        {
            if (!passCheckPoint2)
            {
                isSpawnZombies = true;
                passCheckPoint2 = true;
            }
        }
        else if (life <= 0.7f)
        {
            if (!passCheckPoint1)
            {
                isSpawnZombies = true;
                passCheckPoint1 = true;
            }
        }

        if (isSpawnZombies)
        {
            // Plays idle once as a roar pose, then queues currentAnimation to loop again when it
            // ends.
            this.skeletonAnimation.timeScale = 1f;
            this.skeletonAnimation.state.SetAnimation(0, idleAnimation, false);
            this.skeletonAnimation.state.AddAnimation(0, currentAnimation, true, 0f);

            SoundsManager.Instance.PlayBossRoar();

            zombieSpawner.GetComponent<ZombieSpawnerByBoss>().SpawnAllZombies();
        }
    }

    void AnimationRun()
    {
        this.SetAnimation(walkAnimation, true, 1f);
    }

    /// <summary>
    /// Runs the attack clip at 1.5x speed, then loops whatever SetAnimation last recorded, since
    /// this method does not change currentAnimation.
    /// </summary>
    void AnimationAttack()
    {
        this.skeletonAnimation.timeScale = 1.5f;
        this.skeletonAnimation.state.SetAnimation(0, fightAnimation, false);
        this.skeletonAnimation.state.AddAnimation(0, currentAnimation, true, 0f);

        this.humanAlreadyTakeDamage = false;

        // GetCurrent(0) is the clip just set, so the delay is its real-time length: a 1.2 s clip
        // at 1.5x gives 0.8 s.
        float atkDelay = this.skeletonAnimation.state.GetCurrent(0).animation.duration / 1.5f;
        StartCoroutine(this.WaitForAttack(atkDelay));
    }

    /// <summary>
    /// Holds isAttacking for one swing, then either starts another swing through AnimationAttack
    /// while touchCharacter holds, or returns to Moving; the cycle repeats for as long as contact
    /// lasts.
    /// </summary>
    IEnumerator WaitForAttack(float time)
    {
        if (isDie)
            yield return null;

        this.isAttacking = true;
        yield return new WaitForSeconds(time);
        this.isAttacking = false;
        if (touchCharacter)
        {
            AnimationAttack();
        }
        else
        {
            _state = STATE.Moving;
        }
    }

    void AnimationHit()
    {
        this.skeletonAnimation.timeScale = 1f;
        this.skeletonAnimation.state.SetAnimation(0, hitAnimation, false);
        this.skeletonAnimation.state.AddAnimation(0, currentAnimation, true, 0f);
    }

    void AnimationIdle()
    {
        this.SetAnimation(idleAnimation, true, 1f);
    }

    /// <summary>
    /// Restarts the track only when the name changes, so calling it every frame from Update keeps a
    /// looping clip running instead of restarting it.
    /// </summary>
    void SetAnimation(string anim, bool loop, float timeScale)
    {
        if (currentAnimation != anim)
        {
            this.skeletonAnimation.timeScale = timeScale;
            this.skeletonAnimation.state.SetAnimation(0, anim, loop);
            currentAnimation = anim;
        }
    }

    /// <summary>
    /// Spawns a damageBlood instance at the boss and shows the blood object for 0.1 s.
    /// </summary>
    IEnumerator HideBlood()
    {
        StopCoroutine("HideBlood");
        Instantiate(this.damageBlood, this.transform.position, this.transform.rotation);

        this.blood.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        this.blood.SetActive(false);
    }

    IEnumerator Die()
    {
        this.lifeBar.gameObject.SetActive(false);

        GameManager.killedTheBoss = true;

        // The lifetime boss kill count stored in PlayerPrefs rises by one per death.
        int bossKilledTotal = PlayerPrefs.GetInt("BossesKilled", 0);
        bossKilledTotal++;
        PlayerPrefs.SetInt("BossesKilled", bossKilledTotal);

        if (SoundsManager.Instance.EnableSound)
        {
            audio.clip = dieSfx;
            audio.Play();
        }

        // Disabling the BoxCollider stops new trigger contacts before the death clip plays.
        gameObject.GetComponent<BoxCollider>().enabled = false;
        this.isDie = true;
        this.touchCharacter = false;
        this.moveSpeed = 0f;
        // The die clip goes through SetAnimation, so GetCurrent(0) below returns it and the wait
        // matches its length.
        this.SetAnimation(this.dieAnimation, false, 1f);

        if (OnStartDie != null)
            OnStartDie();

        yield return new WaitForSeconds(skeletonAnimation.state.GetCurrent(0).animation.duration);

        if (OnFinishDie != null)
            OnFinishDie();

        // gift must not be empty. Three or four diamonds drop beside the gift.
        int randomItem = Random.Range(0, gift.Length);
        int randomGem = Random.Range(3, 5);
        Instantiate(gift[randomItem], transform.position, transform.rotation);

        // Each diamond lands within 0.7 units of the boss in x and y and is created through the
        // player's PoliceMan component.
        for (int i = 0; i < randomGem; i++)
        {
            //Gen random position
            float randomX = Random.Range(-0.7f, 0.7f);
            float randomY = Random.Range(-0.7f, 0.7f);

            Vector3 postionGem = this.transform.position;
            postionGem.x += randomX;
            postionGem.y += randomY;

            this.policeman.GetComponent<PoliceMan>().InstantiateBlueDiamond(postionGem, transform.rotation);
        }

        // The boss object is removed only after all the loot is placed.
        Destroy(gameObject);

    }
}
