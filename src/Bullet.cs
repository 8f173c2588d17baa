/*
 * Moves a projectile each frame and destroys it according to bulletType. The collision and trigger
 * handlers raise hitNum for anything except a Plant and set isHitGround for Ground. After that,
 * Update changes the movement and schedules destruction. Bird types move along transform.right and
 * are removed past x = -30; all other types move along transform.up.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public string bulletType;
    public float moveSpeed=10;
    bool isHitGround = false;
    /// <summary>
    /// Counts ground, pig and other contacts; Plant contacts are skipped so a projectile passes its
    /// own side.
    /// </summary>
    private int hitNum = 0;
    void Start()
    {
        if (bulletType == "SunFlower")
        {
            // A SunFlower projectile lasts 4 seconds even without a hit; types that are not birds
            // last 2 seconds.
            Invoke("Dead", 4f);
        }
        else if (bulletType == "redBirds")
        {
            // Integer overload: red birds get a speed from 3 to 6 and yellow birds from 8 to 14.
            moveSpeed = Random.Range(3, 7);
        }
        else if (bulletType == "yellowBirds")
        {
            moveSpeed = Random.Range(8, 15);
        }
        else
        {
            Invoke("Dead", 2f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (hitNum >= 1)
        {
            if (bulletType == "SunFlower")
            {
                if (isHitGround)
                {
                    // Runs every frame after a hit, so a fresh delayed Dead is queued each frame
                    // until the object is gone; the first one to run ends it.
                    Invoke("Dead", 0.5f);
                }
                else
                {
                    Invoke("Dead", 0.1f);
                }
            }
            else if (bulletType == "redBirds" || bulletType == "yellowBirds")
            {
                // Bird types are not slowed by hits and keep flying until they pass x = -30.
                transform.Translate(transform.right * moveSpeed * Time.deltaTime, Space.World);
            }
            else
            {

                if (isHitGround==true)
                {
              
                    print(bulletType);
                    Dead();
                }
                // A non-bird projectile that hit something other than the ground goes on at half
                // speed and is destroyed about 0.3 seconds later.
                transform.Translate(transform.up * moveSpeed * Time.deltaTime/2, Space.World);
                Invoke("Dead", 0.3f);
               
            }


        }
        else
        {

            if (bulletType == "redBirds" || bulletType == "yellowBirds")
            {
                transform.Translate(transform.right * moveSpeed * Time.deltaTime, Space.World);
            }
            else
            {
                transform.Translate(transform.up * moveSpeed * Time.deltaTime, Space.World);
            }
              
        }
        if ((bulletType == "redBirds" || bulletType == "yellowBirds") && transform.position.x < -30)
        {
            Dead();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "Ground":
                isHitGround = true;
                hitNum += 1;


                break;
            case "Plant":

                break;
            case "Pig":

                hitNum += 1;
                break;
            default:

                hitNum += 1;
                break;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Starts as an empty tag so the switch falls into the default case when no tag is read.
        string tag = "";
        if (null != collision.transform.tag)
        {
            tag = collision.transform.tag;
        }
        switch (tag)
        {
            case "Ground":
                isHitGround = true;
                hitNum += 1;


                break;
            case "Plant":

                break;
            case "Pig":

                hitNum += 1;
                break;
            default:

                hitNum += 1;
                break;
        }
    }
    void Dead()
    {
        Destroy(transform.gameObject);
    }
}
