/*
 * Runs one plant skill chosen by plantType. "XPG" is simply destroyed two seconds after Start.
 * "EatFlower" rises 12 units above the point one unit to the right of its start, turns off its
 * capsule collider at the top, and drops back to that point, where it is destroyed. Partway up it
 * shakes the camera, plays eatMusic and starts the attack animation once.
 */
using UnityEngine;

public class PlantSkill : MonoBehaviour
{
    public string plantType;
    bool isUp = false;
    bool isDown = false;
    bool isBegin = true;
    Vector3 pos;
    Vector3 downPos;
    public int attackNum=10;
    Animator anim;
    public AudioSource eatMusic;
    void Awake()
    {
        anim = GetComponent<Animator>();
    }
    void Start()
    {
        if(plantType=="XPG")
        {
            Invoke("Dead",2);
        }
        // Targets are fixed at Start: 12 up and 1 right for the top, and 1 right for the landing
        // point; at 15 units per second the rise takes about 0.8 seconds.
        pos= transform.position + new Vector3(1, 12);
        downPos= transform.position + new Vector3(1, 0);
        isUp = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (plantType == "EatFlower")
        {
            if (isUp)
            {
                // A distance of zero works here because MoveTowards lands exactly on the target
                // when the remaining gap is smaller than the step.
                if (Vector3.Distance(transform.position, pos) <= 0)
                {
                    isUp = false;
                    isDown = true;
                    MoveDown();

                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, pos, 15 * Time.deltaTime);
                }
            }
            // This is checked after the isUp block, so on the frame the top is reached the fall
            // already starts.
            if (isDown)
            {
                if (Vector3.Distance(transform.position, downPos) <= 0)
                {
                    isDown = false;
                    Dead();

                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, downPos, 15 * Time.deltaTime);
                }
            }
            if (isBegin)
            {

                // Fires when the plant is within 5 units of the top; isBegin makes the shake,
                // sound and animation happen only once.
                if (transform.position.y >= pos.y-5)
                {

                    ShakeCamera.shakeCamera.enabled = true;
                    eatMusic.Play();
                    isBegin = false;
                    anim.SetBool("isAttack", true);
                }


            }
        }
    }
    /// <summary>
    /// 移动到一定位置就让碰撞体失活的方法，为了让猪在吃了大嘴花再落下来时有一个判断
    /// </summary>
    void MoveDown()
    {
        if (null != transform.GetComponent<CapsuleCollider2D>())
        {
            transform.GetComponent<CapsuleCollider2D>().enabled = false;
        }
    }
    void Dead()
    {
        Destroy(transform.gameObject);
    }

}
