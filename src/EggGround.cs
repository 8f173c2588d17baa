/*
 * Sets off one explosion when an object tagged Egg whose Pig has pigType "Egg" touches this
 * trigger. Both the enter and the stay handlers run the same check, so an egg that is already
 * inside the trigger is still caught. The isDead latch lets only the first match schedule Dead,
 * which spawns boomObj and destroys the egg half a second later.
 */
using UnityEngine;

public class EggGround : MonoBehaviour
{
    public GameObject boomObj;
    GameObject eggObj;
     /// <summary>
     /// Never reset, so each EggGround blows up at most one egg.
     /// </summary>
     private bool isDead = false;
    Vector3 eggPos;
    void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "Egg":
                if (!isDead)
                {
                    Pig pigObj = collision.GetComponent<Pig>();
                    if (pigObj.pigType == "Egg")
                    {
                        isDead = true;
                        eggObj = collision.gameObject;
                        // The position is stored now, and the explosion appears where the egg was
                        // at contact rather than where it is after the delay.
                        eggPos = collision.transform.position;
                        Invoke("Dead", 0.5f);
                    }
                }
                break;
                
        }
    }
    void OnTriggerStay2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "Egg":
                if (!isDead)
                {
                    Pig pigObj = collision.GetComponent<Pig>();
                    if (pigObj.pigType == "Egg")
                    {
                        isDead = true;
                        eggObj = collision.gameObject;
                        eggPos = collision.transform.position;
                        Invoke("Dead", 0.5f);
                    }
                }
                break;
                
        }
    }
    void Dead()
    {
        Instantiate(boomObj, eggPos, Quaternion.identity);
        Destroy(eggObj);
    }
    
}
