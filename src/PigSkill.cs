/*
 * Runs one pig skill chosen by the skillType string. "GLQ" explodes by itself after five seconds
 * and destroys plants and bullets that hit it. "Door" follows the pig. "Paper" blocks hits only
 * while the pig's pigBlood is at or below hurtBlood.
 */
using UnityEngine;

public class PigSkill : MonoBehaviour
{
    public string skillType;
    public GameObject pig;
    public GameObject smallBoom;
    Vector3 doorPos;
    // Start is called before the first frame update
    void Start()
    {
        if (skillType == "GLQ")
        {
            Invoke("Dead", 5);
        }
    }

    void Dead()
    {
        Instantiate(smallBoom, transform.position, Quaternion.identity);
        Destroy(transform.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (skillType == "Door")
        {
            if (null != pig)
            {
                // The door sits 0.5 left of and 0.2 above the pig; if pig is gone, doorPos keeps
                // its last value, so the door stays where it was.
                doorPos = pig.transform.position + new Vector3(-0.5f, 0.2f, 0);
            }
            transform.position = doorPos;
        }

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (skillType == "Paper")
        {
            // Blocking applies only while pigBlood is at or below hurtBlood, and each block sets
            // pigBlood to hurtBlood - 1, so it stays in range; with hurtBlood 5 and pigBlood 5, a
            // block leaves pigBlood 4.
            if (pig.GetComponent<Pig>().pigBlood <= pig.GetComponent<Pig>().hurtBlood)
            {
                switch (collision.gameObject.tag)
                {
                    case "Plant":
                        pig.GetComponent<Pig>().pigBlood = pig.GetComponent<Pig>().hurtBlood - 1;
                        print(pig.GetComponent<Pig>().hurtBlood);
                        collision.gameObject.GetComponent<Plant>().DestroySelf();
                        break;
                    case "Bullet":

                        pig.GetComponent<Pig>().pigBlood = pig.GetComponent<Pig>().hurtBlood - 1;
                        Instantiate(smallBoom, transform.position, Quaternion.identity);
                        print(pig.GetComponent<Pig>().hurtBlood);
                        Destroy(collision.gameObject);

                        break;
                }

            }


        }
        else if (skillType == "GLQ")
        {
            switch (collision.gameObject.tag)
            {
                case "Plant":
                    collision.gameObject.GetComponent<Plant>().DestroySelf();

                    break;
                case "Bullet":

                    Instantiate(smallBoom, transform.position, Quaternion.identity);
                    Destroy(collision.gameObject);

                    break;



            }
        }
    }
}
