/*
 * Gives each enemy one shared damage model plus a per-type behaviour chosen by the pigType string.
 * A collision sets a weight and a speed from the other body's tag, mass and component, then
 * subtracts weight × speed × 3 from pigBlood. The pig switches to the hurt sprite at hurtBlood and
 * calls Dead at zero. Update and timed Invoke calls drive the type skills: orbiting caps, a
 * one-shot bang jump, bucket armour handed to other Pig-tagged objects, released grave pigs and a
 * bomb-throwing state for GLQPig. Dead guards against repeats, removes the pig from GameManager's
 * list and cleans up what it spawned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pig : MonoBehaviour
{
    /// <summary>
    /// Remaining hit points; collisions subtract from it, and a BucketPig adds 75 to a pig it
    /// armours, so it can exceed the starting 50.
    /// </summary>
    public float pigBlood = 50f;
    /// <summary>
    /// At or below this, the hurt sprite and sound are applied once, and a PinkPig starts its paper
    /// skill.
    /// </summary>
    public float hurtBlood = 25f;
    private SpriteRenderer spriteRenderer;
    public Sprite hurtSprite;
    public Sprite capHurtSprite;
    public GameObject boomPrefab;
    public bool isPig = false;
    public string pigType;

    public GameObject[] skillObjects;
    public AudioSource hurtClip;
    public AudioSource dead;
    public AudioSource plantClip;

    /// <summary>
    /// Holds the three caps a CapPig spawns in Awake; BangPig allocates it too but keeps its bang
    /// in bangObj instead.
    /// </summary>
    private List<GameObject> skillObjs;
    /// <summary>
    /// Kept across collisions: when the other body has no Rigidbody2D or zero mass, the previous
    /// hit's weight (starting at 0.5) is reused, unless the tag rules replace it.
    /// </summary>
    private float weightNum = 0.5f;
    public CircleCollider2D collider2D;
    private bool isHurt = false;

    private Rigidbody2D rb;
    private GameObject bangObj;
    private bool isSkilled = false; //开销技能
    private bool isSkilledDown = false; //技能使用中
    /// <summary>
    /// Side chosen in Awake for the bang; it also sets the direction of the jump and of the spin.
    /// </summary>
    private bool isLeft = false;

    private Animator anim;

    /// <summary>
    /// EatFlower damage is disabled after its first hit and nothing here turns it back on, while
    /// DPG damage is re-armed by Update after DPGHurtTime seconds.
    /// </summary>
    private bool isEatFlowerHurt = true;
    private bool isDPGHurt = true;
    private bool isDead = false;
    private float DPGTime = 0;
    private float DPGHurtTime = 0.2f;

    /// <summary>
    /// isCreateBucket lets CreateBucket run; isDoingCreateBucket marks the casting window in which
    /// plant and bullet hits deal no damage.
    /// </summary>
    private bool isCreateBucket = false;
    private bool isDoingCreateBucket = false;
    public AudioSource createBucketClip;
    public AudioSource bucketClip;
    public AudioSource hitClip;

    public List<GameObject> muBeiPigs;
    /// <summary>
    /// Index of the next grave pig a KingDancer releases; Dead kills those from here up to
    /// muBeiPigTotal.
    /// </summary>
    private int muBeiPigNum = 0;
    private int muBeiPigTotal = 0;


    public AudioSource paperMusic;//音乐播放
    private bool isSkill = false;

    public Transform GLQPos;
    private int GLQstate = 0; //1.移动  2.扔炸弹
    private bool isGLQAttack = false;
    /// <summary>
    /// Seconds between thrown bombs while isGLQAttack is set; GLQBeginTime accumulates frame time
    /// toward it.
    /// </summary>
    private float GLQTime = 0.2f;
    private float GLQBeginTime = 0f;

    public HealthBar healthBar;


    /// <summary>
    /// Runs after Awake, so Awake cannot use the components fetched here; for BangPig, collider2D
    /// must already be set in the Inspector.
    /// </summary>
    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        collider2D = GetComponent<CircleCollider2D>();
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        muBeiPigTotal = muBeiPigs.Count;

        // Only these three types use a health bar, so healthBar must be assigned for them.
        if (pigType == "CapPig" || pigType == "BucketPig" || pigType == "GLQPig"){
            healthBar.SetMaxHealth((int)pigBlood);
            healthBar.SetHealth((int)pigBlood);
        }
    }

    private void Awake()
    {

        if (pigType == "CapPig")
        {
            skillObjs = new List<GameObject>();
            // Caps start in a triangle around the pig: 2 units above, and at (±cos60° × 2, −1) =
            // (±1, −1), all turned −90° about z; they are not parented to the pig.
            GameObject cap1 = Instantiate(skillObjects[0], transform.position + new Vector3(0, 2f, 0), Quaternion.Euler(transform.eulerAngles + new Vector3(0, 0, -90)));
            GameObject cap2 = Instantiate(skillObjects[1], transform.position + new Vector3(Mathf.Cos(60 * Mathf.Deg2Rad) * 2, -1, 0), Quaternion.Euler(transform.eulerAngles + new Vector3(0, 0, -90)));
            GameObject cap3 = Instantiate(skillObjects[2], transform.position + new Vector3(Mathf.Cos(60 * Mathf.Deg2Rad) * -2, -1, 0), Quaternion.Euler(transform.eulerAngles + new Vector3(0, 0, -90)));

            skillObjs.Add(cap1);
            skillObjs.Add(cap2);
            skillObjs.Add(cap3);
        }
        else if (pigType == "BangPig")
        {
            skillObjs = new List<GameObject>();
            // The integer Random.Range excludes its maximum, so this yields 0 or 1 and the bang
            // goes left half the time.
            int tempNum = Random.Range(0, 2);
            if (tempNum >= 1)
            {
                isLeft = true;
            }

            if (isLeft)
            {
                // The bang sits at the collider's edge on the chosen side, tilted ±25°, and is
                // parented so it moves with the pig.
                bangObj = Instantiate(skillObjects[0], transform.position + new Vector3(-collider2D.radius, 0, 0), Quaternion.Euler(transform.eulerAngles + new Vector3(0, 0, -25)));
            }
            else
            {
                bangObj = Instantiate(skillObjects[0], transform.position + new Vector3(collider2D.radius, 0, 0), Quaternion.Euler(transform.eulerAngles + new Vector3(0, 0, 25)));
            }

            bangObj.transform.parent = transform;
        }
        else if (pigType == "BucketPig")
        {

            isCreateBucket = true;

            // Buckets are scheduled only if a Pig-tagged object exists now; the first cast comes
            // after 5 s and later ones every 5 + 2.884 = 7.884 s, matching the 2.884 s a cast
            // takes to reach Attack.
            GameObject[] pigs = FindPigNormal();
            if (pigs != null && pigs.Length > 0)
            {
                float time = 5f;
                float cooltime = 2.884f;
                InvokeRepeating("CreateBucket", time, cooltime + time);
            }



        }
    }

    /// <summary>
    /// Damage is weightNum × velocityNum × 3; velocityNum starts as the impact speed and many tags
    /// replace both factors. For example, a non-SunFlower bullet gives 1 × 7 × 3 = 21, taking 50
    /// blood to 29, and a second hit to 8, below hurtBlood.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        float velocityNum = collision.relativeVelocity.magnitude;
        Rigidbody2D rd = collision.rigidbody;
        string tag = "";
        if (collision.transform.tag != null)
        {
            tag = collision.transform.tag;
        }


        // Only these tags deal damage; the pig tags are handled in the branch below, and any other
        // tag is ignored.
        if (tag == "Ground" || tag == "Bullet" || tag == "Plant" || tag == "Mood" || tag == "Cap" || tag == "Skill" || tag=="Egg")
        {
            if (null != rd)
            {
                if (tag == "Plant")
                {
                    if (pigType == "CapPig")
                    {
                        int soundnum = Random.Range(1, 3);
                        if (soundnum == 1)
                        {
                            if (null != hitClip)
                            {
                                AudioPlay(hitClip.clip);
                            }
                        }
                        else
                        {
                            if (null != bucketClip)
                            {
                                AudioPlay(bucketClip.clip);
                            }
                        }
                    }
                    else
                    {
                        if (null != hitClip)
                        {
                            AudioPlay(hitClip.clip);
                        }
                    }

                    // BullNut effectively squares its mass and halves it, so mass 4 gives 4 × 2 =
                    // 8; YaoYaoBei counts a third of its mass.
                    Plant tPlant = collision.gameObject.GetComponent<Plant>();
                    if (tPlant.plantType == "BullNut")
                    {
                        float tempMass = rd.mass;
                        float tempvelocity = tempMass / 2;
                        weightNum = tempMass * tempvelocity;
                    }
                    else if (tPlant.plantType == "YaoYaoBei")
                    {
                        weightNum = rd.mass / 3;
                    }
                    else
                    {
                        if (rd.mass > 0)
                        {
                            weightNum = rd.mass;
                        }
                    }

                    // While a BucketPig is casting, the plant is stopped and the hit deals no
                    // damage.
                    if (pigType == "BucketPig" && isDoingCreateBucket)
                    {
                        rd.velocity = new Vector2(0, 0);
                        velocityNum = 0;
                    }
                }
                else
                {
                    if (rd.mass > 0)
                    {
                        weightNum = rd.mass;
                    }
                }
            }

            // Ground hits are scaled down by pig type; for example, mass 1 at speed 6 on a default
            // pig gives 1/6 × 6 × 3 = 3 damage.
            if (tag == "Ground")
            {
                if (pigType == "Mood")
                {
                    weightNum = weightNum / 4;
                }
                else if (pigType == "Egg"){
                    weightNum = weightNum / 8;
                }
                else
                {
                    weightNum = weightNum / 6;
                }
            }
            else if (tag == "Bullet")
            {
                if (pigType == "CapPig")
                {
                    int soundnum = Random.Range(1, 3);
                    if (soundnum == 1)
                    {
                        if (null != hitClip)
                        {
                            AudioPlay(hitClip.clip);
                        }
                    }
                    else
                    {
                        if (null != bucketClip)
                        {
                            AudioPlay(bucketClip.clip);
                        }
                    }
                }
                else
                {
                    if (null != hitClip)
                    {
                        AudioPlay(hitClip.clip);
                    }
                }

                Bullet tBullet = collision.gameObject.GetComponent<Bullet>();


                // Bullets ignore impact speed: SunFlower gives 1 × 1.15 × 3 = 3.45 and other
                // bullets 21, and a Door takes a fifth of either.
                if (tBullet.bulletType == "SunFlower")
                {
                    weightNum = 1;
                    velocityNum = 1.15f;
                    if (pigType == "Door")
                    {
                        weightNum = weightNum / 5;
                    }

                }
                else
                {

                    weightNum = 1;
                    velocityNum = 7;

                    if (pigType == "Door")
                    {
                        weightNum = weightNum / 5;
                    }
                }


                if (pigType == "BucketPig" && isDoingCreateBucket)
                {
                    velocityNum = 0;
                }
            }
            else if (tag == "Mood")
            {
                // Mood hits count a thirteenth of the other body's mass.
                weightNum = weightNum / 13;
            }
            else if (tag == "Egg"){
                // The three health-bar pig types take a fixed weight of 10, an Egg pig takes
                // nothing, and other types keep the mass-based weight.
                if (pigType == "CapPig")
                {
                    weightNum = 10;
                }
                else if (pigType == "BucketPig")
                {
                    weightNum = 10;
                }
                else if (pigType == "GLQPig")
                {
                    weightNum = 10;
                }
                else if (pigType == "Egg")
                {
                    weightNum = weightNum*0;
                }
            }
            else if (tag == "Cap")
            {
                // Caps hurt only Mood and Egg pigs, for a flat 25 × 1 × 3 = 75; every other type
                // takes nothing.
                if (pigType == "Mood" || pigType == "Egg")
                {
                    weightNum = 25;
                    velocityNum = 1;
                }
                else
                {
                    weightNum = 0;
                }
            }
            else if (tag == "Skill")
            {
                if (null != hitClip)
                {
                    AudioPlay(hitClip.clip);
                }

                PlantSkill plantSkill = collision.gameObject.GetComponent<PlantSkill>();

                // EatFlower damages only on the first contact, using the skill's attackNum at
                // speed 1; a Door takes double.
                if (plantSkill.plantType == "EatFlower")
                {
                    if (isEatFlowerHurt)
                    {
                        weightNum = plantSkill.attackNum;
                        velocityNum = 1;
                        isEatFlowerHurt = false;


                        if (pigType == "Door")
                        {
                            weightNum = weightNum * 2;
                        }
                    }
                    else
                    {
                        weightNum = 0;
                        velocityNum = 0;
                    }
                }
                else if (plantSkill.plantType == "XPG")
                {
                    // XPG uses its own mass together with the real impact speed.
                    weightNum = plantSkill.GetComponent<Rigidbody2D>().mass;

                    if (pigType == "Door")
                    {
                        weightNum = weightNum * 2;
                    }
                }
                else if (plantSkill.plantType == "DPG")
                {
                    // DPG counts at most once per DPGHurtTime (0.2 s); a Door takes 50 times
                    // attackNum.
                    if (isDPGHurt)
                    {
                        isDPGHurt = false;
                        weightNum = plantSkill.attackNum;
                        velocityNum = 1;

                        print("DPGhit:" + pigType);

                        if (pigType == "Door")
                        {
                            print("DPGhitDoor");
                            weightNum = weightNum * 50;
                        }
                    }
                    else
                    {
                        weightNum = 0;
                        velocityNum = 0;
                    }
                }
            }

            float tempAttack = weightNum * velocityNum * 3;
            pigBlood -= tempAttack;
            // The bar is clamped at zero because pigBlood can go negative.
            if (pigType == "CapPig" || pigType == "BucketPig" || pigType == "GLQPig")
            {
                if (pigBlood <= 0)
                {
                    healthBar.SetHealth(0);
                }
                else
                {
                    healthBar.SetHealth((int)pigBlood);
                }
            }

            // The hurt sprite and sound are applied only the first time blood falls into the range
            // (0, hurtBlood].
            if (pigBlood <= 0)
            {
                Dead();

            }
            else if (pigBlood <= hurtBlood && pigBlood > 0)
            {
                if (isHurt)
                {
                    if (pigBlood <= 0)
                    {
                        Dead();
                    }
                }
                else
                {
                    isHurt = true;
                    if (null != hurtSprite && null != spriteRenderer)
                    {
                        spriteRenderer.sprite = hurtSprite;
                    }
                    if (null != hurtClip)
                    {
                        AudioPlay(hurtClip.clip);
                    }
                }
            }
        }
        else if (tag == "Pig" || tag == "SuperPig" || tag=="SoldierPig")
        {
            if (null != rd)
            {


                // An Egg pig vanishes 0.1 s after touching another pig that has a Rigidbody2D;
                // Dead's guard makes repeated calls harmless.
                if (pigType == "Egg"){

                    print("蛋消失");
                    Invoke("Dead",0.1f);

                }

            }
        }




    }

    private void Update()
    {
        if (pigType == "CapPig")
        {
            // Attack is called every frame here, so the caps keep orbiting.
            Attack();
        }
        else if (pigType == "BangPig")
        {
            // Scans the scene every frame; the first plant within 3 units or bullet within 4 units
            // fires the bang once, since isSkilled is never cleared in this class.
            GameObject[] plants = GameObject.FindGameObjectsWithTag("Plant");
            GameObject[] bullets = GameObject.FindGameObjectsWithTag("Bullet");
            for (int i = 0; i < plants.Length; i++)
            {
                if (Vector3.Distance(transform.position, plants[i].transform.position) <= 3f)
                {
                    if (!isSkilled)
                    {
                        isSkilled = true;
                        isSkilledDown = true;
                        Attack();
                    }

                }
            }

            for (int i = 0; i < bullets.Length; i++)
            {
                if (Vector3.Distance(transform.position, bullets[i].transform.position) <= 4f)
                {
                    if (!isSkilled)
                    {
                        isSkilled = true;
                        isSkilledDown = true;
                        Attack();
                    }

                }
            }

            // For the 0.2 s until UseBangOver, the bang spins at 300°/s about its own position,
            // about 60° in total, counter-clockwise on the left side.
            if (isSkilledDown)
            {
                if (isLeft)
                {
                    bangObj.transform.RotateAround(bangObj.transform.position, Vector3.forward, 300 * Time.deltaTime);
                }
                else
                {
                    bangObj.transform.RotateAround(bangObj.transform.position, Vector3.forward, -300 * Time.deltaTime);
                }
            }
        }
        else if (pigType == "PinkPig")
        {
            // Fires once, on the first frame after blood has dropped to hurtBlood or below.
            if (!isSkill && pigBlood <= hurtBlood)
            {
                isSkill = true;
                anim.SetBool("isPaper",true);
                paperMusic.Play();
            }
        }
        else if (pigType == "GLQPig"){
            // While attacking, a bomb is thrown every GLQTime seconds, and the timer restarts
            // after each throw.
            if (isGLQAttack){
                if(GLQBeginTime>=GLQTime){
                    GLQBeginTime = 0;
                    GLQAttack();
                }else{
                    GLQBeginTime = GLQBeginTime + Time.deltaTime;
                }
            }
        }

        // Re-arms DPG damage once DPGHurtTime seconds have passed.
        if (!isDPGHurt)
        {
            if (DPGTime >= DPGHurtTime)
            {
                DPGTime = 0;
                isDPGHurt = true;
            }
            else
            {
                DPGTime += Time.deltaTime;
            }

        }


    }

    /// <summary>
    /// Can be called more than once; only the first call acts.
    /// </summary>
    public void Dead()
    {
        if (isDead)
        {
            return;
        }
        isDead = true;

        //移除猪的数组
        if (isPig)
        {
            // Only pigs with isPig set are removed from GameManager.instance.pigs.
            GameManager.instance.pigs.Remove(this);
        }



        if (pigType == "CapPig")
        {
            for (int i = 0; i < skillObjs.Count; i++)
            {
                if (null != skillObjs[i])
                {
                    Destroy(skillObjs[i]);
                }
            }
        }


        // A MuBei releases its grave pigs when it dies; a KingDancer kills the ones it has not yet
        // released, each through its own Pig.Dead.
        if (pigType == "MuBei")
        {
            Attack();
        }
        else if (pigType == "KingDancer")
        {
            for (int i = muBeiPigNum; i < muBeiPigTotal; i++)
            {
                muBeiPigs[i].GetComponent<Pig>().Dead();
            }
        }
        // Destroy takes effect at the end of the frame, so transform.position is still valid
        // below; PlayClipAtPoint plays from its own temporary source, so the sound outlives this
        // object.
        Destroy(gameObject);

        if (null != dead)
        {
            AudioPlay(dead.clip);
        }
        if (null != boomPrefab)
        {
            Instantiate(boomPrefab, transform.position, Quaternion.identity);
        }
    }

    private void Attack()
    {
        // Each cap orbits the pig at 140°/s and spins about its own centre at −300°/s; caps that
        // have been destroyed are skipped.
        if (pigType == "CapPig")
        {
            if (null != skillObjs[0])
            {
                skillObjs[0].transform.RotateAround(transform.position, Vector3.forward, 140 * Time.deltaTime);
                skillObjs[0].transform.RotateAround(skillObjs[0].transform.position, Vector3.forward, -300 * Time.deltaTime);
            }

            if (null != skillObjs[1])
            {
                skillObjs[1].transform.RotateAround(transform.position, Vector3.forward, 140 * Time.deltaTime);
                skillObjs[1].transform.RotateAround(skillObjs[1].transform.position, Vector3.forward, -300 * Time.deltaTime);
            }

            if (null != skillObjs[2])
            {
                skillObjs[2].transform.RotateAround(transform.position, Vector3.forward, 140 * Time.deltaTime);
                skillObjs[2].transform.RotateAround(skillObjs[2].transform.position, Vector3.forward, -300 * Time.deltaTime);
            }
        }
        else if (pigType == "BangPig")
        {
            if (null != bucketClip)
            {
                AudioPlay(bucketClip.clip);
            }

            // Ends the spin window in Update after 0.2 s.
            Invoke("UseBangOver", 0.2f);

            if (null != bangObj)
            {
                if (isLeft)
                {
                    // The bang is snapped back to the collider edge before the jump.
                    bangObj.transform.position = transform.position + new Vector3(-collider2D.radius, 0, 0);
                }
                else
                {
                    bangObj.transform.position = transform.position + new Vector3(collider2D.radius, 0, 0);
                }
            }

            // Launch velocity is (±0.25, 2.5) × 4 × temp with temp in [1, 1.35], so from (−1, 10)
            // up to (−1.35, 13.5) when going left.
            float temp = Random.Range(1f, 1.35f);
            if (isLeft)
            {
                rb.velocity = new Vector3(-0.25f, 2.5f, 0) * 4*temp;
            }
            else
            {
                rb.velocity = new Vector3(0.25f, 2.5f, 0) * 4*temp;
            }

        }
        else if (pigType == "BucketPig")
        {
            // Ends the casting window so hits count again.
            isDoingCreateBucket = false;

            if (null != bucketClip)
            {
                AudioPlay(bucketClip.clip);
            }



            GameObject[] pigs = FindPigNormal();
            if (pigs != null && pigs.Length > 0)
            {
                int temp = Random.Range(0, pigs.Length);
                if (null != pigs[temp])
                {
                    float tempRadius = pigs[temp].GetComponent<CircleCollider2D>().radius;

                    GameObject bucket = Instantiate(skillObjects[0], pigs[temp].transform.position + new Vector3(-(tempRadius / 5), tempRadius / 5, 0), Quaternion.Euler(pigs[temp].transform.eulerAngles + new Vector3(0, 0, 5)));
                    bucket.transform.parent = pigs[temp].transform;

                    Vector3 oldScale = pigs[temp].transform.localScale;
                    Vector3 bucketOriginSize = bucket.transform.localScale;
                    // The bucket scales with its target: a pig at x scale 0.96 keeps the prefab
                    // size, while one at 0.48 gets half.
                    bucket.transform.localScale = bucketOriginSize * (oldScale.x/0.96f);

                    // Retagging to SoldierPig takes the pig out of FindPigNormal's results, so no
                    // pig is armoured twice; it also gains 75 blood.
                    pigs[temp].tag = "SoldierPig";
                    Pig tPig = pigs[temp].GetComponent<Pig>();
                    tPig.pigBlood = tPig.pigBlood+75;

                    if (null != hitClip)
                    {
                        tPig.hitClip = hitClip;
                    }
                }
            }

            // The count is from before the retag, so 1 means the last normal pig was just
            // armoured; later repeating CreateBucket calls then do nothing.
            if (pigs == null || pigs.Length == 1 || pigs.Length == 0)
            {
                isCreateBucket = false;
            }
        }
        else if (pigType == "MuBei")
        {
            // Each grave pig is moved to the grave, made dynamic and sent upward: index 0 to (−1,
            // 5), index 1 to (1, 5), and the rest to (0, 5) above it.
            if (muBeiPigs != null && muBeiPigs.Count > 0)
            {
                for (int i = 0; i < muBeiPigs.Count; i++)
                {
                    muBeiPigs[i].transform.position = transform.position;
                    muBeiPigs[i].GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                    if (i == 0)
                    {
                        muBeiPigs[i].GetComponent<MuBeiPig>().pos = transform.position + new Vector3(-1, 5, 0);
                    }
                    else if (i == 1)
                    {
                        muBeiPigs[i].GetComponent<MuBeiPig>().pos = transform.position + new Vector3(1f, 5, 0);
                    }
                    else
                    {
                        muBeiPigs[i].GetComponent<MuBeiPig>().pos = transform.position + new Vector3(0, 5, 0);
                    }
                    muBeiPigs[i].GetComponent<MuBeiPig>().isUp = true;
                }
            }
        }
        else if (pigType == "KingDancer")
        {
            // Releases one grave pig per call on alternating sides: index 0 gives (0+1)%2 = 1, so
            // it goes right at +2, and index 1 goes left at −2; each aims 4 units above its start.
            if (muBeiPigNum < muBeiPigTotal)
            {
                if (muBeiPigs != null && muBeiPigs.Count > 0)
                {
                    if ((muBeiPigNum + 1) % 2 == 0)
                    {
                        muBeiPigs[muBeiPigNum].transform.position = transform.position + new Vector3(-2, 0, 0);
                        muBeiPigs[muBeiPigNum].GetComponent<MuBeiPig>().pos = transform.position + new Vector3(-2, 4, 0);
                    }
                    else
                    {
                        muBeiPigs[muBeiPigNum].transform.position = transform.position + new Vector3(2, 0, 0);
                        muBeiPigs[muBeiPigNum].GetComponent<MuBeiPig>().pos = transform.position + new Vector3(2, 4, 0);
                    }


                    muBeiPigs[muBeiPigNum].GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                    muBeiPigs[muBeiPigNum].GetComponent<MuBeiPig>().isUp = true;
                    muBeiPigNum += 1;
                }
            }
        }else if (pigType=="GLQPig"){
            GLQPigSkill();
        }
    }

    /// <summary>
    /// Acts only from idle (state 0), with equal odds of running or attacking; later calls do
    /// nothing until GLQPigEndSkill resets the state.
    /// </summary>
    private void GLQPigSkill()
    {
        if (GLQstate==0){
            int tempNum = Random.Range(0,2);
            if (tempNum<1){
                anim.SetBool("isRun",true);
                GLQstate = 1;
            }else{
                anim.SetBool("isAttack",true);
                GLQstate = 2;
            }
        }
    }

    private void ShakeCameraSkill(){
        ShakeCamera.shakeCamera.enabled = true;
    }


    /// <summary>
    /// Bomb force uses integer ranges that exclude the maximum: x runs from −20 to −1 and y from 40
    /// to 59.
    /// </summary>
    private void GLQAttack(){
        if (GLQstate==2){
            GameObject bullet = Instantiate(skillObjects[0],GLQPos.position,Quaternion.identity);
            bullet.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-20,0),Random.Range(40,60)));
        }
    }

    /// <summary>
    /// Attacks start only in the throw state, so running never drops bombs.
    /// </summary>
    private void BeginGLQAttack(){
        if (GLQstate==2){
            isGLQAttack = true;
        }
    }

    /// <summary>
    /// Clearing the timer makes the next attack wait a full GLQTime before its first bomb.
    /// </summary>
    private void StopGLQAttack(){
        isGLQAttack = false;
        GLQBeginTime = 0;
    }

    /// <summary>
    /// Clears the animator flag that matches the current state and returns to idle.
    /// </summary>
    private void GLQPigEndSkill(){
        if (GLQstate==1){
            anim.SetBool("isRun",false);
        }else if(GLQstate==2){
            anim.SetBool("isAttack",false);
        }

        GLQstate = 0;
    }

    private void UseBangOver()
    {
        isSkilledDown = false;
    }

    GameObject[] FindPigNormal()
    {
        return GameObject.FindGameObjectsWithTag("Pig");
    }

    /// <summary>
    /// Cast timeline from 0 s: sounds play at 1.5 s and 2.65 s, the animation stops at 2.334 s, and
    /// Attack places the bucket at 2.334 + 0.55 = 2.884 s.
    /// </summary>
    private void CreateBucket()
    {
        if (isCreateBucket)
        {
            anim.SetBool("isCreateBucket", true);
            isCreateBucket = true;
            isDoingCreateBucket = true;
            Invoke("CreateBucketAudio", 1.5f);
            Invoke("CreateBucketAudio", 2.65f);
            Invoke("StopCreateBucket", 2.334f);
        }


    }

    private void StopCreateBucket()
    {
        anim.SetBool("isCreateBucket", false);
        Invoke("Attack", 0.55f);
    }

    private void CreateBucketAudio()
    {
        if (null != createBucketClip)
        {
            AudioPlay(createBucketClip.clip);
        }
    }

    /// <summary>
    /// Plays at the pig's current position; Dead calls it even after Destroy has been requested.
    /// </summary>
    public void AudioPlay(AudioClip clip)
    {
        AudioSource.PlayClipAtPoint(clip, transform.position);
    }
}
