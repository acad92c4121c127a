/*
 * Drives a ranged boss that uses the same chase, damage, zombie-wave, death and loot flow as
 * BladingBoss, with a fire effect added to each swing. Update reads _state to idle, slide, attack
 * or chase the Policeman. Trigger callbacks and the WaitForAttack coroutine move it between states
 * through isAttacking, touchCharacter and humanAlreadyTakeDamage. Each swing runs its clip at
 * triple speed. At a point set by bossType, it sorts the fire sprite above the boss and sets the
 * Fire trigger on its Animator. Waves fire at 0.7 and 0.4 life, and Die starts at zero.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;

public class FiringBoss : MonoBehaviour
{
    private GameObject policeman;
    private Vector3 offset;
    private Vector3 moveDirection;
    private float hitDirection;
    private Vector3 _position;
    private float moveSpeed;

    /// <summary>
    /// Chooses the fire timing in WaitForAttack; any value other than Hospital or Police uses the
    /// Street timings.
    /// </summary>
    public enum BossType
    {
        Police,
        Hospital,
        Street,
    }
    public float moveSpeedMax;

    public float hitMoveSpeed = 0.6f;
    public float life = 1f;
    /// <summary>
    /// WaitForAttack reads a SpriteRenderer from this Animator's GameObject to sort the fire above
    /// the boss before setting the Fire trigger.
    /// </summary>
    public Animator animatorFire;
    public GameObject blood;
    public GameObject bulletBlood;
    public GameObject damageBlood;
    /// <summary>
    /// Seconds of attack time before the player takes 0.2 damage; public here, so it can differ per
    /// boss.
    /// </summary>
    public float coolDownAttack = 1.6f;
    private float attackTimer;

    private bool isDie;
    public LifeBar lifeBar;
    public GameObject coinItem;
    public GameObject[] gift;
    public BossType bossType;

    private enum STATE
    {
        WaitingToMove,
        Dying,
        Hitting,
        Moving,
        Attacking,
    }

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
    private bool touchCharacter;
    /// <summary>
    /// True for the length of one swing; it blocks chasing, a second swing and the hit animation.
    /// </summary>
    private bool isAttacking;

    /// <summary>
    /// Limits each swing sequence to one hit on the player until AnimationAttack clears it.
    /// </summary>
    private bool humanAlreadyTakeDamage;

    private int hitCountNumber;

    public delegate void OnStartDieDelegate();
    public event OnStartDieDelegate OnStartDie;

    public delegate void OnFinishDieDelegate();
    public event OnFinishDieDelegate OnFinishDie;

    private GameObject zombieSpawner;

    /// <summary>
    /// One zombie wave per threshold, at 0.7 and 0.4 life.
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

        // The timer advances every frame before the state switch, and every state except Attacking
        // clears it again. In Attacking, a swing that has not landed yet adds deltaTime a second
        // time.
        this.attackTimer += Time.deltaTime;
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

                this._position = this.transform.position;
                this._position.x += this.hitDirection * Time.deltaTime;

                this.transform.position = this._position;
                break;

            case STATE.Attacking:
                this.moveSpeed = 0;

                if (isAttacking && !humanAlreadyTakeDamage)
                {
                    attackTimer = attackTimer + Time.deltaTime;
                }

                if (humanAlreadyTakeDamage)
                    attackTimer = 0f;

                // Reaching the cooldown deals 0.2 to the player once, then holds the timer at zero
                // until AnimationAttack starts the next swing.
                if (attackTimer >= coolDownAttack)
                {
                    attackTimer = 0f;
                    policeman.GetComponent<PoliceMan>().Damage(0.2f);
                    humanAlreadyTakeDamage = true;
                }

                break;

            case STATE.Moving:
                attackTimer = 0f;

                // Keeps the boss in place after the player leaves until the current swing
                // finishes.
                if (isAttacking)
                {
                    return;
                }

                this.moveDirection = this.offset;

                this.AnimationRun();

                this._position = this.transform.position;
                // The offset is not normalized: 3 units away at moveSpeed 0.5 gives 1.5 units per
                // second.
                this._position += this.moveDirection * this.moveSpeed * Time.deltaTime;
                this._position.z = this._position.y;

                this.transform.position = this._position;

                // At y = -0.5 the base order is 50 and the boss gets 51, drawing over objects that
                // sit higher on screen.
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
    /// Parks the boss idle with a cleared timer, or sends it back to chasing.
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
    /// Always sets a 1.5 magnitude, mirrored in x when facing right, and copies the same scale to
    /// the life bar object.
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

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Policeman" && !isDie)
        {
            firstTouchCharacter = true;
            _state = STATE.Attacking;
            // Prevents a second WaitForAttack loop while a swing is still running.
            if (!isAttacking)
            {
                this.AnimationAttack();
            }
        }
        else if (col.gameObject.tag == "Stick" && !isDie)
        {
            StartCoroutine(this.HideBlood());

            // Pushes away from the player: with the player on the left, hitDirection is
            // +hitMoveSpeed.
            this.hitDirection = (policeman.transform.position.x > this.transform.position.x) ? -hitMoveSpeed : hitMoveSpeed;
            this.CheckHit();
            Damage(0.005f);
        }
        else if (col.gameObject.tag == "Bullet" && !isDie)
        {
            this.hitDirection = (policeman.transform.position.x > this.transform.position.x) ? -hitMoveSpeed : hitMoveSpeed;
            this.CheckHit();
            // Bullet damage is divided by 30 before it is subtracted from life.
            Damage(col.gameObject.GetComponent<Bullet>().damage / 30);
        }
        else if (col.gameObject.tag == "Bomb" && !isDie)
        {
            Damage(0.05f);
        }
    }

    /// <summary>
    /// The first drop to zero or below starts Die, which sets isDie before its first yield, so
    /// repeat hits cannot start it again.
    /// </summary>
    void Damage(float damage)
    {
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
                // Restores the speed that the Attacking state set to zero.
                this.moveSpeed = moveSpeedMax;
                _state = STATE.Moving;
                touchCharacter = false;
            }
        }
    }

    void OnTriggerStay(Collider col)
    {
        // Fires every physics step during overlap, keeping touchCharacter true so WaitForAttack
        // chains swings.
        if (col.gameObject.tag == "Policeman" || col.gameObject.tag == "Stick")
        {
            if (!isDie)
                touchCharacter = true;
        }
    }

    private void CheckHit()
    {
        this.hitCountNumber++;
        // Only every seventh hit plays the hit animation, and only when no swing is running.
        if (!isAttacking && this.hitCountNumber % 7 == 0)
        {
            this.AnimationHit();
        }
    }

    private void CheckSpawnZombies()
    {
        bool isSpawnZombies = false;
        // Each threshold fires once. A bomb taking life from 0.745 to 0.695 sends the first wave;
        // a later drop to 0.4 or below sends the second.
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
            // Shows the idle clip once as a roar pose, then resumes looping currentAnimation.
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

    void AnimationAttack()
    {
        // Triple speed makes each swing take a third of the clip's authored length.
        this.skeletonAnimation.timeScale = 3f;
        this.skeletonAnimation.state.SetAnimation(0, fightAnimation, false);
        this.skeletonAnimation.state.AddAnimation(0, currentAnimation, true, 0f);

        humanAlreadyTakeDamage = false;

        // A 1.5 s clip gives a swing time of 0.5 s.
        float atkDelay = this.skeletonAnimation.state.GetCurrent(0).animation.duration / 3;
        StartCoroutine(this.WaitForAttack(atkDelay));
    }

    IEnumerator WaitForAttack(float time)
    {
        if (isDie)
            yield return null;

        this.isAttacking = true;

        float waitForFire = 0;
        float totalTimeFire = 0;
        // With a swing time of 0.5 s, Hospital fires at 0.125 s and ends at 0.375 s, Police fires
        // at 0.25 s and ends at 0.375 s, and Street fires at 0.075 s and ends at 0.4 s.
        if (bossType == BossType.Hospital)
        {
            waitForFire = 0.25f;
            totalTimeFire = 0.75f;
        }
        else if (bossType == BossType.Police)
        {
            waitForFire = 0.5f;
            totalTimeFire = 0.75f;
        }
        else
        {
            waitForFire = 0.15f;
            totalTimeFire = 0.8f;
        }

        yield return new WaitForSeconds(time * waitForFire);
        SpriteRenderer goFire = animatorFire.gameObject.GetComponent<SpriteRenderer>();
        // One step above the boss mesh puts the fire in front of the boss at its current height.
        goFire.sortingOrder = meshRenderer.sortingOrder + 1;
        animatorFire.SetTrigger("Fire");

        yield return new WaitForSeconds(time * (totalTimeFire - waitForFire));

        // Ends the swing, then either swings again while contact lasts or resumes the chase.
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

    void SetAnimation(string anim, bool loop, float timeScale)
    {
        // Skips the call when the clip is already current, so Update can call it every frame
        // without restarting the loop.
        if (currentAnimation != anim)
        {
            this.skeletonAnimation.timeScale = timeScale;
            this.skeletonAnimation.state.SetAnimation(0, anim, loop);
            currentAnimation = anim;
        }
    }

    IEnumerator HideBlood()
    {
        // Spawns a damageBlood instance and flashes the blood object for 0.1 s.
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

        int bossKilledTotal = PlayerPrefs.GetInt("BossesKilled", 0);
        bossKilledTotal++;
        PlayerPrefs.SetInt("BossesKilled", bossKilledTotal);

        if (SoundsManager.Instance.EnableSound)
        {
            audio.clip = dieSfx;
            audio.Play();
        }

        // Turning off the collider ends trigger contacts before the death clip starts.
        gameObject.GetComponent<BoxCollider>().enabled = false;
        this.isDie = true;
        this.touchCharacter = false;
        this.moveSpeed = 0f;
        this.SetAnimation(this.dieAnimation, false, 1f);

        if (OnStartDie != null)
            OnStartDie();

        // GetCurrent(0) is the die clip set just above, so the wait lasts exactly one play of it.
        yield return new WaitForSeconds(skeletonAnimation.state.GetCurrent(0).animation.duration);

        if (OnFinishDie != null)
            OnFinishDie();

        // gift must not be empty. Three or four diamonds drop beside the gift.
        int randomItem = Random.Range(0, gift.Length);
        int randomGem = Random.Range(3, 5);
        Instantiate(gift[randomItem], transform.position, transform.rotation);

        for (int i = 0; i < randomGem; i++)
        {
            //Gen random position
            float randomX = Random.Range(-0.7f, 0.7f);
            float randomY = Random.Range(-0.7f, 0.7f);

            Vector3 postionGem = this.transform.position;
            postionGem.x += randomX;
            postionGem.y += randomY;

            // Diamonds land up to 0.7 units from the boss in x and y, and are made through the
            // player's PoliceMan component.
            this.policeman.GetComponent<PoliceMan>().InstantiateBlueDiamond(postionGem, transform.rotation);
        }

        Destroy(gameObject);

    }
}
