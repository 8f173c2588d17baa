/*
 * Runs one level: it watches the pigs and plants lists, decides win or loss, awards stars and
 * moves between scenes. Update and Next both check for an empty pigs list. On a win they count
 * surviving plants, turn that count into 1 to 3 stars, save with SaveDate and schedule Win.
 * Otherwise Next brings in the next plant through InitBird, or schedules Lose when no plants
 * remain. Win and Lose play a sound and show their panel after 0.5 seconds. The PlayerPrefs keys
 * nowMap and nowLevel link this class to the level list, map list and CreateLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in each Awake, so it points to the last GameManager that woke.
    /// </summary>
    public static GameManager instance;
    /// <summary>
    /// Only entry 0 is moved to the launch position and enabled by InitBird; all later entries are
    /// kept disabled.
    /// </summary>
    public List<Plant> birds;
    public List<Pig> pigs;
    Vector3 originBirdPos;
    [Header("UI")]
    //核心操作模块
    public GameObject winUI;
    public GameObject loseUI;
    public GameObject[] starsUI = new GameObject[3];
    [Header("胜利得到星星的数量需要的植物存活数")]
    public int birdNumOf3Star;
    public int birdNumOf2Star;
    int starNum;//星星的数量
    /// <summary>
    /// Latch that stops the win or loss handling from running more than once per level.
    /// </summary>
    private bool isOver = false;
    public int totalNum = 10;
    int isSuccess = 0;
    bool isSave=false;
    /// <summary>
    /// Index 0 is the win sound, 1 the loss sound and 2 the star sound; Awake reads all three, so
    /// the list needs three entries.
    /// </summary>
    public List<GameObject> audioSourceList;
    AudioSource winMusic;
    AudioSource lossMusic;
   
    AudioSource starMusic;
    public GameObject bgmObj;
    AudioSource bgm;
    void Awake()
    {
        // Resets a paused time scale; Invoke and WaitForSeconds use scaled time and would never
        // fire at 0.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
        instance = this;
        // The launch position comes from where the first plant starts in the scene, and it is read
        // before InitBird moves it there.
        if(birds.Count> 0 )
        { 
            originBirdPos = birds[0].transform.position;
        } 
        InitBird();
        bgm = bgmObj.GetComponent<AudioSource>();
        winMusic = audioSourceList[0].GetComponent<AudioSource>();
        lossMusic = audioSourceList[1].GetComponent<AudioSource>();
        starMusic = audioSourceList[2].GetComponent<AudioSource>();
        if (null != bgm)
        {
            
            bgm.Play();
        }
    }
    /// <summary>
    /// 敌人数量追加
    /// </summary>
    /// <param name="pig"></param>
    public void AddPig(GameObject pig)
    {
        pigs.Add(pig.GetComponent<Pig>());
        print(pigs.Count);
    }

    //初始化模块
    void InitBird()
    {
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
        for (int i = 0; i < birds.Count; i++)
        {
            if (i == 0)
            {
                birds[i].transform.position = originBirdPos;
                birds[i].enabled = true;
            }
            else
            {
                Debug.Log("初始化小鸟" + birds.ToString());
                if(birds!=null && birds.Count>=0 && null !=birds[i])
                {
                    birds[i].enabled = false;
                }
            }
        }
    }
    private void Update()
    {
        if (!isOver)
        {
            if (pigs.Count == 0)
            {
                isOver = true;
                if (!isSave)
                {
                    int aliveNum = 0;
                    for (int i = 0; i < birds.Count; i++)
                    {
                        //没激活
                        if (!birds[i].enabled)
                        {
                            aliveNum++;
                        }
                        else
                        {
                            // 激活中
                            if (birds[i].flied == 0)
                            {
                                aliveNum++;
                            }

                        }
                    }
                    if (aliveNum >= birdNumOf3Star)
                    {
                        starNum = 3;
                    }
                    else if (aliveNum >= birdNumOf2Star)
                    {
                        starNum = 2;
                    }
                    else
                    {
                        starNum = 1;
                    }
                    SaveDate();

                    isSave = true;
                }
                
                // Scheduled only once because isOver is now true.
                Invoke("Win", 1);
                
            }
        }
    }
    /// <summary>
    /// Runs the same win check as Update; if pigs remain, it either ends the level when no plants
    /// are left or brings the next plant to the launch position.
    /// </summary>
    public void Next()
    {
        if (!isOver)
        {
            if (pigs.Count == 0)
            {
                isOver = true;
                if (!isSave)
                {
                    int aliveNum = 0;
                    for (int i=0; i < birds.Count; i++)
                    {
                        //没激活
                        if (!birds[i].enabled)
                        {
                            aliveNum++;
                        }
                        else{
                            // 激活中
                            if (birds[i].flied == 0)
                            {
                                aliveNum++;
                            }

                        }
                    }
                    if(aliveNum>= birdNumOf3Star)
                    {
                        starNum = 3;
                    }
                    else if (aliveNum >= birdNumOf2Star)
                    {
                        starNum = 2;
                    }
                    else
                    {
                        starNum = 1;
                    }
                    SaveDate();
                    
                    isSave = true;
                }
                Invoke("Win", 1);
            }
            else
            {
                if (birds.Count == 0)
                {
                    // The three second delay leaves time for a last pig to be removed; Lose checks
                    // again before it fails the level.
                    Invoke("Lose", 3f);
                }
                else
                {
                    InitBird();
                }
            }
        }
    }
    void Lose()
    {
        // If pigs were cleared or a win was handled during the delay, nothing happens here.
        if (pigs.Count > 0 && !isOver)
        {
            isOver = true;
            //是否需要失败页面最好还是用播放声音来实现
            if (null != audioSourceList && audioSourceList.Count > 0 &&  null !=audioSourceList[0])
            {
                // bgm is read only after audioSourceList[0] is checked, so the sound settings must
                // be assigned for the music to stop.
                if (bgm.isPlaying)
                {
                    bgm.Stop();
                }
                if(null!=lossMusic)
                AudioPlay(lossMusic);
            }
            Invoke("ShowLoss", 0.5f);
        }
    }
    void Win()
    {
        if (null != audioSourceList && audioSourceList.Count > 0 && null != audioSourceList[0])
        {
            if (bgm.isPlaying)
            {
                bgm.Stop();
            }
            if(null!=winMusic)
            AudioPlay(winMusic);
        }
        Invoke("ShowWin", 0.5f);
    }
    private void ShowWin()
    {
        //显示选择窗口的panel
        winUI.SetActive(true);
    }
    private void ShowLoss()
    {
        loseUI.SetActive(true);
    }
    /// <summary>
    /// 获得3颗星星和重玩通用
    /// </summary>
    public void WinLevel()
    {
        // The coroutine is started by name, so the method name ShowTheStar must not change.
        if(starNum==3)
        {
            StartCoroutine("ShowTheStar",3);
        }
        else if (starNum == 2)
        {
            StartCoroutine("ShowTheStar", 2);
        }
        else
        {
            StartCoroutine("ShowTheStar", 1);
        }
    }
    //星星显示的协程
    IEnumerator ShowTheStar(int num)
    {
        for (var i = 0; i < num; i++)
        {
            if (null != audioSourceList && null != audioSourceList[0])
            {
                if (null != starMusic)
                    AudioPlay(starMusic);
            }
            starsUI[i].SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
    }
    public void RePlay()
    {
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
        // Reloads scene 3 with nowMap and nowLevel unchanged, so the same level is built again.
        SceneManager.LoadScene(3);
    }
    public void GoHomeList()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(1);
    }
    //下一关
    public void NextLevel()
    {
        Time.timeScale = 1;
        //需要加载当前关卡名称
        //获取现在是屯么关
        //然后获取当前的章节数
        string nowLevelMap = PlayerPrefs.GetString("nowMap");//当前的章节
        string nowLevel= PlayerPrefs.GetString("nowLevel");//当前的关卡编号
        // Only the last character is read: "levelL3" gives 3 and saves "levelL4", "levelL9" gives
        // "levelL10", and "levelL10" reads 0, so nothing loads.
        if(int.Parse(nowLevel.Substring(nowLevel.Length - 1)) >= 1 && int.Parse(nowLevel.Substring(nowLevel.Length - 1)) < 10)
        {
            int next= int.Parse(nowLevel.Substring(nowLevel.Length - 1)) + 1;
            PlayerPrefs.SetString("nowLevel", "levelL" + next);
            SceneManager.LoadScene(3);
        }

    }
    /// <summary>
    /// 每次进来都需要，保存本次的分数，以及当前的得分情况
    /// </summary>
    public void SaveDate()
    {
       string key = PlayerPrefs.GetString("nowMap") + "_" + PlayerPrefs.GetString("nowLevel");
        //得到相关的星星情况就行存储
        //存储是只是为了判断记录，并不是真正的游戏中获得的星星数
        if(PlayerPrefs.GetInt(key) <= starNum)
        {
            PlayerPrefs.SetInt(key, starNum);
        }
        //总数
        int totalNum = 0;
        string nowMap = PlayerPrefs.GetString("nowMap");
        string nowLevel= PlayerPrefs.GetString("nowLevel");
        // Adds up the best stars for Map1 to Map10, levels 1 to 10; MapSelect compares this total
        // against each map's unlock cost.
        for (int i = 1; i <= 10; i++)
        {
            for (int j = 1; j <= 10; j++)
            {
                totalNum += PlayerPrefs.GetInt("Map" + i.ToString() + "_" + "levelL" + j.ToString());
            }
        }
        print("总数："+totalNum);
        PlayerPrefs.SetInt("totalNum", totalNum);
    }
    /// <summary>
    /// 音效
    /// </summary>
    /// <param name="clip"></param>
    public void AudioPlay(AudioClip clip)
    {
        AudioSource.PlayClipAtPoint(clip, transform.position);
    }
    /// <summary>
    /// Plays the source in place, unlike the clip overload, which creates a temporary one-shot at
    /// this object's position.
    /// </summary>
    public void AudioPlay(AudioSource  audioSource)
    {
       audioSource.Play();
    }
}
