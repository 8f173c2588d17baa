/*
 * Periodically spawns flying birds off to one side of the scene and plays a sound for each one.
 * Start schedules InitBirdsFly to repeat every initTime seconds. Each call picks how many birds to
 * create, gives each a random position, and chooses red or yellow by weight.
 */
using UnityEngine;

public class BirdFly : MonoBehaviour
{
    /// <summary>
    /// Slot 0 is the red bird source and slot 1 the yellow one; Awake reads both, so the array must
    /// hold two assigned objects.
    /// </summary>
    public GameObject [] birds=new GameObject[2];
    private GameObject redBird;
    private GameObject yellowBird;
    public float initTime;
    /// <summary>
    /// Weight for red birds; if this or yellowTime is 0, every bird spawned is red.
    /// </summary>
    public int redTime;//红色小鸟出现时间
    public int yellowTime;//黄色小鸟出现时间
    public int minNum;
    public int maxNum;
    public float maxLength;
    public float minLength;
    public AudioSource birdVoice;
    void Awake()
    {
        redBird = birds[0];
        yellowBird = birds[1];
    }
    void Start()
    {
        InvokeRepeating("InitBirdsFly",0,initTime);
    }

    void Update()
    {

    }

    void InitBirdsFly()
    {
        // The integer overload excludes its upper bound, so the +1 makes maxNum reachable; with
        // minNum 1 and maxNum 3 the count is 1, 2 or 3.
        int sum=Random.Range(minNum,maxNum+1);
        for(int i=0;i<sum;i++)
        {
           // Both arguments are integers, so this picks the whole number 26, 27, 28 or 29.
           float xPosition=Random.Range(26,30);
           float yPosition=Random.Range(minLength,maxLength);
           if(redTime!=0 && yellowTime!=0)
           {
                // Weighted pick: with redTime 3 and yellowTime 1, index is 1 to 4, so values 1 to
                // 3 give red (three in four) and 4 gives yellow.
                int index=Random.Range(1,redTime+yellowTime+1);
                if(index<=redTime)
                {
                // Each bird is turned 180 degrees about Y relative to this spawner.
                GameObject Bird= Instantiate(redBird,new Vector3(xPosition,yPosition,transform.position.z),Quaternion.Euler(transform.eulerAngles+new Vector3(0,180,0)));
                Bird.GetComponent<Rigidbody2D>().isKinematic=true;
              if(null!=birdVoice){
                       AudioPlay(birdVoice.clip);
                    }
                }
                else
                {
                 GameObject Bird= Instantiate(yellowBird,new Vector3(xPosition,yPosition,transform.position.z),Quaternion.Euler(transform.eulerAngles+new Vector3(0,180,0)));
                Bird.GetComponent<Rigidbody2D>().isKinematic=true;
                 if(null!=birdVoice){
                       AudioPlay(birdVoice.clip);
                    }
                }
           }
           else
           {
                
               GameObject Bird= Instantiate(redBird,new Vector3(xPosition,yPosition,transform.position.z),Quaternion.Euler(transform.eulerAngles+new Vector3(0,180,0)));
                Bird.GetComponent<Rigidbody2D>().isKinematic=true;
                 if(null!=birdVoice){
                       AudioPlay(birdVoice.clip);
                    }
           }

        }
    }
    /// <summary>
    /// 音效
    /// </summary>
    /// <param name="clip"></param>
    public void AudioPlay(AudioClip clip)
    {
        AudioSource.PlayClipAtPoint(clip, transform.position);
    }
}
