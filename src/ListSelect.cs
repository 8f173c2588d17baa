/*
 * Controls one level button in the level list; the button's name, such as "L3", is the level
 * number. Start unlocks the first child and any level whose previous level has saved stars.
 * Unlocked buttons show the level background and either the saved stars or the start label.
 * Selected saves the level as nowLevel and loads scene 2.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ListSelect: MonoBehaviour
{
    public Sprite levelBg;
    Image image;
    bool isSelect = false;
    public GameObject[] stars;
    void Awake()
    {
       image = transform.GetComponent<Image>();  
    }
    void Start()
    {
      
        // The first button under the parent is always unlocked.
        if(transform.parent.GetChild(0).name == gameObject.name)
        {
            isSelect = true;
        }
        else
        {
            if (gameObject.name == "L10")
            {
                int index = 9;
                if (PlayerPrefs.GetInt(PlayerPrefs.GetString("nowMap") + "_" + "levelL" + index ) > 0) 
                {
                    isSelect = true;
                }
            }
            else
            {
                // Reads one digit after the "L", so "L3" checks whether "levelL2" on the current
                // map has stars; "L10" is handled separately because of this.
                if(int.Parse(gameObject.name.Substring(1, 1)) > 1)
                {
                    int index = int.Parse(gameObject.name.Substring(1, 1)) - 1;
                    if (PlayerPrefs.GetInt(PlayerPrefs.GetString("nowMap") + "_"  + "levelL" + index ) > 0) 
                    {
                        isSelect = true;
                    }

                }
            }
            
        }
        if (isSelect)
        {
            image.overrideSprite = levelBg;
            // With nowMap "Map1" and name "L3" the key is "Map1_levelL3", the same key that
            // GameManager.SaveDate writes.
            int starsNum = PlayerPrefs.GetInt(PlayerPrefs.GetString("nowMap") + "_" + "level"+gameObject.name);
            if (starsNum> 0)
            {
                transform.Find("Num").gameObject.SetActive(true);
                for (var i = 0; i < starsNum; i++)
                {
                    stars[i].SetActive(true);
                }
            }
            else
            {
               transform.Find("BeginNum").gameObject.SetActive(true);
            }
        }
    }
    
    public void Selected()
    {
        if (isSelect)
        {
            //设置当前关卡的名称并加载对应的关卡场景
            PlayerPrefs.SetString("nowLevel", "level" + gameObject.name);
            SceneManager.LoadScene(2);
        }
    }
    //返回地图界面
    public void ResurnBack()
    {
        SceneManager.LoadScene(1);
    }
}
