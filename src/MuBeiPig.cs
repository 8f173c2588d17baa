/*
 * Slides this object toward the position pos at 15 units per second while isUp is true. Movement
 * stops once it is within 0.1 units.
 */
using UnityEngine;

public class MuBeiPig : MonoBehaviour
{
    public string type;
    public Vector3 pos;
    public AudioSource moveMusic;
    /// <summary>
    /// Public so that other code can start the move; Update clears it when the target is reached.
    /// </summary>
    public bool isUp = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (isUp)
        {
            if (Vector3.Distance(transform.position, pos) <= 0.1f)
            {
                isUp = false;
               
            }
            else {
                transform.position = Vector3.MoveTowards(transform.position, pos, 15 * Time.deltaTime);
            }
        }
    }
}
