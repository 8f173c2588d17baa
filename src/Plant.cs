/*
 * Runs one launchable plant from slingshot to removal. Dragging it (OnMouseDown, MoveWithMouse)
 * keeps it within maxDis of middlePos, stretches the two band lines and redraws a predicted arc.
 * Releasing (OnMouseUp, Fly) sets a velocity proportional to the pull. While flied is 1, clicks or
 * timers run the plantType-specific Attack. Ground or pig contact moves flied to 2, and
 * DestroySelf then spawns the explosion, removes the plant from GameManager.instance.birds and
 * calls Next. The static seat object is shared by every Plant instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Rigidbody2D))]
public class Plant : MonoBehaviour
{
    /// <summary>
    /// Slingshot centre: the drag clamp, the launch vector, the click test and the camera distance
    /// check are all measured from this point.
    /// </summary>
    public Transform middlePos;//瞄准的向量
    Rigidbody2D rb;//刚体
    CircleCollider2D collider2D;//圆弧
    public GameObject seatGameObject;//小鸟座位
    public string plantType; //植物类型
    private bool isMove = false; //是否移动
    public float maxDis = 1.2f;//最大距离
    /// <summary>
    /// Static, so all plants share one seat. It is created on the first dragged frame and destroyed
    /// on release, so at most one exists at a time.
    /// </summary>
    static GameObject seat;//静态座位
    public GameObject bullet;//子弹
    /// <summary>
    /// Moves from 0 to 1 only in OnMouseUp. It moves from 1 to 2 on ground contact once isFlying is
    /// set, or on touching a Pig, SuperPig or Mood trigger.
    /// </summary>
    public int flied = 0;//0为待飞 1为飞行 2为飞行结束
    private bool isClick = false;//判断是否点击结束
    private bool isSkillOver = false;//是否已经攻击；
    /// <summary>
    /// Set only when the press lands inside the accepted x range. OnMouseUp launches only if it is
    /// set.
    /// </summary>
    private bool moveThis = false; //是否点击的位置是就把它(当前小鸟)移动走；
    /// <summary>
    /// Rolled once in Start, and only for BullNut and EatFlower. It changes their skill and their
    /// destruction.
    /// </summary>
    private bool isSurprise = false;
    /// <summary>
    /// Once this is true, Update starts the Spikeweed skill; other types only record it.
    /// </summary>
    private bool isGround = false;
    /// <summary>
    /// An XPG plant drops at most this many objects. The next click after that ends its skill.
    /// </summary>
    private int xpgMaxNum = 6;
    private int xpgNum=0;
    public float ThrowSpeed = 1f; //所受到的推力倍数

    //Line组件
    public LineRenderer rightRenderer;//瞄准线
    public LineRenderer leftRenderer;//瞄准线
    public Transform rightPos;//瞄准线开始向量
    public Transform leftPos;//瞄准线结束向量
    public GameObject boomPrefab;//爆炸objects
    GameObject bulletUsed;
    bool biggerNum;

    public AudioSource select;//选择小鸟音效
    public AudioSource fly;//发射小鸟音效
    public AudioSource AttackMusic;//技能音效

    public GameObject eatFlowerSkill;//食人花技能预制体
    public GameObject xpgObj;
    
    // 轨迹
    [HideInInspector]
    public Vector3 SlingshotMiddleVector;//弹弓中间的射击点，方便生成小鸟的轨迹
    public LineRenderer TrajectoryLineRenderer;//轨迹预测

    private bool isDead = false;//判断是否死亡

    /// <summary>
    /// Launch speed is pull × 14 × ThrowSpeed. A full 1.2-unit pull at ThrowSpeed 1 gives 16.8
    /// units per second.
    /// </summary>
    private float flyNum = 14f; //飞行时的时间倍数
    public AudioSource specialVoice;
    private Animator anim;
    bool isDPGAttack = false;
    /// <summary>
    /// The DPG effect lasts 2 seconds, counted up in DPGSkillBeginTime by Update.
    /// </summary>
    private float DPGSkillTime = 2f;
    private float DPGSkillBeginTime = 0f;
    public new ParticleSystem particleSystem;
    public GameObject DPGHitObj;
    bool isYaoYaoBeiAttack = false;
    Vector3 muBeiPos;
    /// <summary>
    /// Set by BeginFly 0.1 s after release, so ground contacts in that first 0.1 s do not end the
    /// flight.
    /// </summary>
    private bool isFlying = false;
    private float flyTime = 0.08f;
    private float flyBeginTime = 0f;

    private void Awake()//监听
    {
        rb = GetComponent<Rigidbody2D>();
        collider2D = GetComponent<CircleCollider2D>();
        bulletUsed = bullet;
        // Clears any points left on the trajectory line so nothing is drawn until dragging begins.
        if (null != TrajectoryLineRenderer && TrajectoryLineRenderer.positionCount != 0)
        {
            TrajectoryLineRenderer.positionCount = 0;
        }
        // The Animator is fetched only for DPG, and only the DPG branch of Attack uses it.
        if (plantType == "DPG")
        {
            anim = GetComponent<Animator>();
        }
    }


    void Start()
    {
        flied = 0;//0未飞 1 飞行 2飞行结束
        moveThis = false;//是否移动小鸟
        // Builds a key such as "Map1" + "_" + "levelL5" = "Map1_levelL5" to match the level checks
        // below.
        string levelNow = PlayerPrefs.GetString("nowMap") + "_" + PlayerPrefs.GetString("nowLevel");
        print("nowGame:" + levelNow);
        if (plantType == "BullNut")
        {
            if (levelNow == "Map1_levelL5")
            {
                // Random.Range(0, 100) returns 0 to 99, so values 0 to 5 give a 6% chance in this
                // level.
                if (Random.Range(0, 100) < 6)
                {
                    this.isSurprise = true;
                }
            }
            else
            {
                // Exactly one of the 100 possible values matches, so the chance is 1%.
                if (Random.Range(0, 100) == 66)
                {
                    this.isSurprise = true;
                }
            }
        }
        else if (plantType == "EatFlower")
        {
            if (levelNow == "Map3_levelL7")
            {
                if (Random.Range(0, 100) < 6)
                {
                    this.isSurprise = true;
                }
            }
            else
            {
                if (Random.Range(0, 100) == 66)
                {
                    this.isSurprise = true;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // 判断暂停 当游戏暂停的时候 小鸟不管怎么操作都不应该动
        if (Time.timeScale == 0f)
        {
            return;
        }

        MoveWithMouse();
        // 攻击技能
        if (flied == 1 && !isSkillOver)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (plantType == "PeaShooter")
                {
                    isSkillOver = true;
                    Attack();
                    // Fires three shots at 0, 0.3 and 0.6 s. Each call re-aims at wherever the
                    // mouse is at that moment.
                    Invoke("Attack", 0.3f);
                    Invoke("Attack", 0.6f);
                }
                else if (plantType == "SunFlower")
                {
                    isSkillOver = true;
                    // Stops the sunflower in mid-air before the bursts that SunShine spawns.
                    rb.velocity = new Vector3(0, 0, 0);
                    Attack();
                }
                else if (plantType == "XPG")
                {
                    // Attack increments xpgNum, so clicks 1 to 6 each drop one object and the 7th
                    // click only closes the skill.
                    if (xpgNum < xpgMaxNum)
                    {
                        Attack();
                    }
                    else
                    {
                        isSkillOver = true;
                    }
                }
                else if (plantType == "DPG")
                {
                    isSkillOver = true;
                    Attack();
                }
                else if (plantType == "YaoYaoBei")
                {
                    isSkillOver = true;
                    print("攻击");
                    Attack();
                }
            }
            else
            {
                // BullNut needs no click: on its first flying frame it schedules its growth 0.3 s
                // later.
                if (plantType == "BullNut")
                {
                    isSkillOver = true;
                    Invoke("Attack", 0.3f);
                }
            }
        }

        // 消失死亡
        if (flied == 2)
        {
            if (plantType == "BullNut")
            {
                Invoke("DestroySelf", 4f);
            }
            else if (plantType == "Spikeweed")
            {
                Invoke("DestroySelf", 2f);
            }
            else if (plantType == "EatFlower")
            {
                Invoke("DestroySelf", 1f);
            }
            else
            {
                Invoke("DestroySelf", 3f);
            }
        }

        //控制DPG
        if (plantType == "DPG")
        {
            if (isDPGAttack)
            {
                // Once accumulated deltaTime reaches 2 s, the hit object is hidden, the particles
                // stop and the timer resets for the next attack.
                if (DPGSkillBeginTime >= DPGSkillTime)
                {
                    print("释放完成");
                    DPGSkillBeginTime = 0;
                    isDPGAttack = false;
                    DPGHitObj.SetActive(false);
                    particleSystem.Stop();
                }
                else
                {
                    DPGSkillBeginTime += Time.deltaTime;
                }

                
            }
            
        }

        //控制Spikeweed
        if (isGround && plantType == "Spikeweed" && !isSkillOver)
        {
            isSkillOver = true;
            rb.isKinematic = true;
            rb.velocity = new Vector3(8.5f, 0, 0);
            Attack();
        }
        

            // Within 8.5 units of the slingshot, the camera follows the plant while the mouse is
            // not held, or at any time once launched. Farther away, it follows only once launched.
            if (Vector2.Distance(Camera.main.transform.position, middlePos.position) < 8.5) //摄像头是否到指定地点
            {
                if (!isClick)
                {
                    MoveCamera();       ///改变到地方
                }
                else
                {
                    if (this.flied == 1 || this.flied == 2)
                        MoveCamera();
                }

            }
            else
            {
                if (this.flied == 1 || this.flied == 2)
                    MoveCamera();
            }    ///改变到地方

        // 设置是否点击
        if (Input.GetMouseButtonDown(0))
        {
            isClick = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isClick = false;
        }

        // Glides toward the chosen MuBei pig at 15 units per second and stops within 0.1 units.
        // DestroySelf is already scheduled for 1 s after the attack.
        if (plantType == "YaoYaoBei")
        {
            if (isYaoYaoBeiAttack)
            {
                if (Vector2.Distance(this.transform.position, muBeiPos) <= 0.1f)
                {
                    isYaoYaoBeiAttack = false;
                }
                else
                {
                    this.transform.position = Vector3.MoveTowards(this.transform.position, muBeiPos, 15f * Time.deltaTime);
                }
                
            }
            
        }
    }

    //摄像头跟随
    private void MoveCamera()
    {
        // Only x changes: the target is clamped to [-3.2, 13.5]. At 60 fps the factor 3.25 ×
        // 0.0167 ≈ 0.054 closes about 5% of the gap each frame.
        float posX = transform.position.x;
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, new Vector3(Mathf.Clamp(posX, -3.2f, 13.5f), Camera.main.transform.position.y, Camera.main.transform.position.z), 3.25f * Time.deltaTime);
    }

    //攻击行动
    private void Attack()
    {

        if (plantType == "PeaShooter")
        {
            // 鸟甩头
            Vector3 tempVector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // ScreenToWorldPoint with the mouse's z of 0 returns a point at the camera's z. Adding
            // -camera z brings the point to z = 0.
            tempVector3 = tempVector3 + new Vector3(0, 0, -Camera.main.transform.position.z);
            Vector3 dir = tempVector3 - transform.position;
            // Turns the plant so its x axis faces the mouse. A direction of (1, 1), for example,
            // gives 45°.
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            // The extra -90° points the bullet's up axis along the plant's facing.
            Instantiate(bulletUsed, transform.position, Quaternion.Euler(transform.eulerAngles + new Vector3(0, 0, -90)));
            AudioPlay(AttackMusic.clip);
        }
        else if (plantType == "SunFlower")
        {
            for (int i = 0; i < 4; i++)
            {
                // Schedules four SunShine bursts. Random.Range(1, 8) returns 1 to 7, so the delays
                // fall between 0.1 and 0.7 s.
                Invoke("SunShine", 0.1f * Random.Range(1, 8));
            }
            AudioPlay(AttackMusic.clip);
        }
        else if (plantType == "BullNut")
        {
            // The growth factor is 2.2 to 2.8, or 8 on a surprise. With a factor of 2.5, scale
            // becomes 0.5 × 2.5 = 1.25 and mass is multiplied by 3.75.
            float addSacle = Random.Range(2.2f, 2.8f);
            if (isSurprise)
            {
                addSacle = 8.0f;
            }
            transform.localScale = new Vector3(0.5f * addSacle, 0.5f * addSacle, 0.5f * addSacle);
            rb.mass *= (addSacle*1.5f);
            AudioPlay(AttackMusic.clip);
            if (isSurprise && null != specialVoice)
                AudioPlay(specialVoice.clip);

        }
        else if (plantType == "Spikeweed")
        {
            AudioPlay(AttackMusic.clip);
            Invoke("DestroySelf", 0.4f);
        }
        else if (plantType == "XPG")
        {
            // Each drop spawns a new object at the plant and gives it a small downward push.
            xpgNum++;
            GameObject xpg1 = Instantiate(xpgObj, transform.position, Quaternion.identity);
            xpg1.GetComponent<Rigidbody2D>().AddForce(new Vector2(0,-3));
        }
        else if (plantType=="DPG")
        {
            //大喇叭鸟甩头       
            Vector2 tempVector2 = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            // Only the x and y of the direction feed Atan2, so this branch needs no z correction.
            Vector3 tempVector3 = Camera.main.ScreenToWorldPoint(tempVector2);
            Vector3 dir = tempVector3 - transform.position;
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            anim.SetBool("isAttack", true);
            //播放粒子动画
            particleSystem.Play();
            //控制浆果Player里面的技能
            this.isDPGAttack = true;
        }
        else if (plantType == "YaoYaoBei")
        {
            // If no MuBei pig exists, the plant neither moves nor schedules its destruction.
            GameObject obj = FindMinDistanceMuBei();
            if (null != obj)
            {
                muBeiPos = obj.transform.position;
                this.isYaoYaoBeiAttack = true;
                Invoke("DestroySelf", 1.0f);
            }

        }
    }

    //查找最近的距离幼崽

    private GameObject FindMinDistanceMuBei()
    {
        // Collects Pig-tagged objects whose Pig component has pigType "MuBei", then scans them for
        // the nearest one. It returns null when there are none. Every Pig-tagged object is
        // expected to carry a Pig component.
        GameObject findObj = null;
        List<GameObject> muBeiPigs = new List<GameObject>();
        var pigs = GameObject.FindGameObjectsWithTag("Pig");
        if (pigs != null && pigs.Length != 0)
        {
            for (int i = 0,length= pigs.Length; i < length; i++)
            {
                if (pigs[i].GetComponent<Pig>().pigType == "MuBei")
                {
                    muBeiPigs.Add(pigs[i]);
                }
            }
        }

        print(pigs.Length.ToString() + "测试" + muBeiPigs.Count.ToString());


        if(null != muBeiPigs && muBeiPigs.Count > 0)
        {
            findObj = muBeiPigs[0];
            float minDis = 999;
            for (int i = 0;i< muBeiPigs.Count; i++)
            {
                float tempDis =  Vector2.Distance(muBeiPigs[i].transform.position, transform.position);
                if (tempDis < minDis)
                {
                    findObj = muBeiPigs[i];
                    minDis = tempDis;
                }
            }
            
        }

        return findObj;
    }

    private IEnumerator StopGameObject(GameObject bulletObj, float delay)
    {
        yield return new WaitForSeconds(delay);
        // A bullet already gone by then is left alone.
        if (null != bulletObj)
        {
            Rigidbody2D rb = bulletObj.GetComponent<Rigidbody2D>();
            rb.velocity = new Vector3(0, 0, 0);
        }
    }

    private void SunShine()
    {

        // Random.Range(3, 4) with ints always returns 3, so each burst makes three bullets. The
        // angle offset grows with i: 0 for the first bullet, -20 to 19 for the second, and -40 to
        // 38 in steps of 2 for the third.
        for (int i = 0; i < Random.Range(3, 4); i++)
        {
            int randomAngle = Random.Range(-20, 20)*i;
            GameObject newbullet = Instantiate(bulletUsed, transform.position, Quaternion.Euler(transform.eulerAngles + new Vector3(0, 0, randomAngle)));
            // Random.Range(1, 5) returns 1 to 4, so each bullet is nudged along the plant's up
            // axis by 1 to 4 × deltaTime.
            newbullet.transform.Translate(transform.up * Random.Range(1, 5) * Time.deltaTime, Space.World);
            StartCoroutine(StopGameObject(newbullet, 0.4f * Random.Range(1f, 2f)));
        }
    }

    //鼠标移动
    private void MoveWithMouse()
    {
        if (isMove)
        {
            // Puts the plant at the mouse in the z = 0 plane, then pulls it back onto the circle
            // of radius maxDis. A point 2 units out lands 1.2 units out in the same direction.
            transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position += new Vector3(0, 0, -Camera.main.transform.position.z);
            if (Vector2.Distance(transform.position, middlePos.position) >= maxDis)
            {
                transform.position =
                    middlePos.position + (transform.position - middlePos.position).normalized * maxDis;
            }
            Line();


            // The shared seat is created lazily on the first dragged frame and then follows the
            // plant.
            if (null == seat)
            {
                seat = Instantiate(seatGameObject, transform.position, Quaternion.identity);//添加座位
            }
            seat.transform.position = transform.position;

            DrawFlyLine();

        }
    }

    private void OnMouseDown()
    {
        if (Time.timeScale == 0f) //游戏是否处于暂停的状态
        {
            return;
        }

        isClick = true;
        // Both sides are negated, so this tests whether the mouse x lies within MaxDistance of
        // middlePos.x. With middlePos.x = -5 and maxDis = 1.2, it accepts x between -6.2 and -3.8.
        float mouseX = -Camera.main.ScreenToWorldPoint(Input.mousePosition).x; ///鼠标的移动距离

        float MaxDistance = maxDis; //判断是否点击了正确的球，根据maxDis

        if (collider2D.radius == 0)
        {
            MaxDistance = collider2D.radius;
        }

        if (mouseX > -middlePos.position.x - MaxDistance && mouseX < -middlePos.position.x + MaxDistance)//点到球体的地方
        {
            AudioPlay(select.clip);
            moveThis = true;
            // The selection sound plays on any accepted press, but dragging starts only before
            // launch.
            if (this.flied == 0)
            {
                isMove = true;
                rb.isKinematic = true;
            }
        }

    }

    //松手
    private void OnMouseUp()
    {
        if (Time.timeScale == 0f) //游戏是否处于暂停的状态
        {
            return;
        }

        isClick = false;
        
        // Kinematic is cleared before Fly sets the velocity so physics takes over. DeleteLine
        // collapses the bands, and BeginFly arms ground detection 0.1 s later.
        if (moveThis)
        {
            if (this.flied == 0)
            {
                this.isMove = false;
                this.flied = 1;
                rb.isKinematic = false;
                DeleteLine();
                Fly();
                Invoke("BeginFly", 0.1f);
                if (null != seat)
                    Destroy(seat);//销毁座位
            }
        }
    }


    private void BeginFly()
    {
        isFlying = true;
    }

    //飞行
    private void Fly()
    {
        AudioPlay(fly.clip);
        // Velocity is the pull reversed. With the centre at (0, 0) and the plant at (-1, -0.5), it
        // is (1, 0.5) × 14 = (14, 7).
        rb.velocity = (middlePos.position - transform.position) * flyNum*ThrowSpeed;
        if (plantType == "BullNut" && isSurprise)
        {

            // A surprise BullNut becomes kinematic 1.2 s into its flight and slides right at 5
            // units per second.
            Invoke("Surprise", 1.2f);
        }
        // Every launch ends within 5 s even with no contact. The isDead check stops this from
        // repeating an earlier destruction.
        Invoke("DestroySelf", 5f);
    }
    void Surprise()
    {
        rb.isKinematic = true;
        rb.velocity = new Vector3(5, 0, 0);
    }

    //飞行线
    private void Line()
    {
        // Each band runs from its fixed anchor to the plant's current position.
        rightRenderer.SetPosition(0, rightPos.position);
        rightRenderer.SetPosition(1, transform.position);
        leftRenderer.SetPosition(0, leftPos.position);
        leftRenderer.SetPosition(1, transform.position);
    }

    private void DeleteLine()
    {
        // Collapses each band back to its anchor point.
        rightRenderer.SetPosition(1, rightPos.position);
        leftRenderer.SetPosition(1, leftPos.position);
    }

    //触发collisionEnter
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Pig, SuperPig and Mood contacts end the flight and return, and other tags just return.
        // Only Ground falls through to the checks below.
        switch (collision.tag)
        {
            case "Ground":
                break;
            case "Pig":
                if (this.flied == 1)
                {

                    this.flied = 2;
                }
                return;
            case "SuperPig":
                if (this.flied == 1)
                {

                    this.flied = 2;
                }
                return;
            case "Mood":
                if (this.flied == 1)
                {

                    this.flied = 2;
                }
                return;
            default:
                return;
        }


        if (flied == 1)
        {
            if (isFlying)
            {
                if (!isGround)
                {
                    isGround = true;
                }
                this.flied = 2;
            }
            
        }
        else if(flied==2)
        {
            if (!isGround&&plantType=="Spikeweed")
            {
                isGround =true;
            }
        }

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        string tag = "";
        if (null != collision.transform.tag)
        {
             tag = collision.transform.tag;
        }

        if (tag == "Ground")
        {
            if (flied == 1)
            {
                print("起飞碰到地面");
                if (isFlying)
                {
                    if (!isGround)
                    {
                        isGround = true;
                    }
                    this.flied = 2;
                }
                
            }
            else if (flied == 2 )
            {
                if (!isGround&&plantType =="Spikeweed")
                {                    
                    isGround = true;
                    print("碰到地面");
                }
            }
        }
        else if (tag == "Pig")
        {
            // Touching a MuBei pig kills every pig in that pig's muBeiPigs list, then the MuBei
            // pig itself.
            if (plantType == "YaoYaoBei" && collision.transform.GetComponent<Pig>().pigType=="MuBei")
            {
                for (int i = 0; i < collision.transform.GetComponent<Pig>().muBeiPigs.Count; i++)
                {
                    collision.transform.GetComponent<Pig>().muBeiPigs[i].transform.GetComponent<Pig>().Dead();
                }
                collision.transform.GetComponent<Pig>().Dead();
            }
        }

        
    }

    public void DestroySelf()
    {
        // Guards the body so that the many scheduled DestroySelf calls act only once.
        if(isDead==false)
        {
            isDead = true;
            Instantiate(boomPrefab, transform.position, Quaternion.identity); //生成爆炸效果
            // EatFlower drops to 10 units below the slingshot centre before spawning its skill. A
            // surprise spawns five copies at x offsets of -10, -5, 0, 5 and 10.
            if (plantType == "EatFlower")
            {
                if (isSurprise)
                {
                    transform.position = new Vector3(transform.position.x, middlePos.position.y - 10, transform.position.z);
                    Instantiate(eatFlowerSkill, transform.position + new Vector3(-10f, 0, 0), Quaternion.identity);
                    transform.position = new Vector3(transform.position.x, middlePos.position.y - 10, transform.position.z);
                    Instantiate(eatFlowerSkill, transform.position + new Vector3(-5f, 0, 0), Quaternion.identity);
                    transform.position = new Vector3(transform.position.x, middlePos.position.y - 10, transform.position.z);
                    Instantiate(eatFlowerSkill, transform.position + new Vector3(0, 0, 0), Quaternion.identity);
                    transform.position = new Vector3(transform.position.x, middlePos.position.y - 10, transform.position.z);
                    Instantiate(eatFlowerSkill, transform.position + new Vector3(5f, 0, 0), Quaternion.identity);
                    transform.position = new Vector3(transform.position.x, middlePos.position.y - 10, transform.position.z);
                    Instantiate(eatFlowerSkill, transform.position + new Vector3(10f, 0, 0), Quaternion.identity);


                }
                else
                {
                    transform.position = new Vector3(transform.position.x, middlePos.position.y - 10, transform.position.z);
                    Instantiate(eatFlowerSkill, transform.position, Quaternion.identity);
                }
                Dead();
            }
            else//销毁数组
            {
                Dead();
            }
        }
    }

    private void Dead()
    {
        if (null == this)
        {
            GameManager.instance.Next();

        }
        else
        {
            // Removes the plant from the manager's list before it is destroyed, then tells the
            // manager to move on.
            GameManager.instance.birds.Remove(this);
            Destroy(gameObject);
            GameManager.instance.Next();
        }
    }


    public void AudioPlay(AudioClip clip)
    {
        // PlayClipAtPoint plays through its own temporary source, so the sound outlives a plant
        // that is about to be destroyed.
        AudioSource.PlayClipAtPoint(clip, transform.position);
    }

    private void DrawFlyLine()
    {
        //射出的力
        Vector3 force = middlePos.position - transform.position;
        //需要生成预测轨迹的数量
        int trajectoryCount = 40;
        //初始化一个 Vector3 变量数量为生成轨迹图的数量
        Vector3[] trajectoryPoss = new Vector3[trajectoryCount + 1];
        //把轨迹数组中第一个坐标设为出发点
        trajectoryPoss[0] = transform.position;
        //根据力算出物体射出的速度
        Vector3 velocity = force * flyNum * ThrowSpeed;
        //循环轨迹坐标的数量，这里从 1开始，因为 0 被定义为出发点坐标了
        for (int i = 1; i < trajectoryCount; i++)
        {
            //当前点开始的时间
            float time = i * Time.fixedDeltaTime;
            //计算点的坐标
            trajectoryPoss[i] = trajectoryPoss[0] + velocity * time + 0.5f * Physics.gravity * Mathf.Pow(time, 2);
        }
        //设置轨迹生成器的坐标数量
        TrajectoryLineRenderer.positionCount = trajectoryCount - 5;
        //循环生成的轨迹坐标，将点添加到轨迹生成器中
        for (int i = 5; i < trajectoryCount; i++)
        {
            TrajectoryLineRenderer.SetPosition(i - 5, trajectoryPoss[i]);
        }
    }
}
