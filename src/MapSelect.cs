/*
 * Controls one map button, whose GameObject name is also its PlayerPrefs key prefix. Start unlocks
 * the map when the saved star total reaches starsNum. An unlocked map hides its lock and shows
 * either its stars out of 30 or, for "Map666", a saved best score. Selected saves the map as
 * nowMap and opens the level panel, except "Map666", which goes straight to its single level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MapSelect : MonoBehaviour
{
    bool isSelect = false;
    //地图解锁数,解锁某个地图需要多少星星
    public int starsNum = 0;
    public GameObject locks;
    public GameObject stars;
    //地图
    public GameObject map;
    public GameObject panel;
    public Text zhangJie;
    public Text starsCount;
    void Start()
    {
        print(gameObject.name + "星星总数：" + PlayerPrefs.GetInt("totalNum", 0));
        // A missing total reads as 0, so maps with a starsNum of 0 are always unlocked.
        if(PlayerPrefs.GetInt("totalNum", 0)>= starsNum)
        {
            isSelect = true;
        }
        if (isSelect)
        {
            if(null!=locks)
            {
                print("关闭锁：" + gameObject.name + "星星总数" + PlayerPrefs.GetInt("totalNum", 0));
                locks.SetActive(false);
            }
            if (null != stars)
            {
                stars.SetActive(true);
            }
            // This local shadows the unlock cost field and holds the sum of the map's ten level
            // star counts.
            int starsNum = 0;
            if (gameObject.name !="Map666")
            {
               
                for (int i = 1; i <= 10; i++)
                {
                    starsNum += PlayerPrefs.GetInt(gameObject.name + "_" + "levelL" + i.ToString());
                }
            }
             if(gameObject.name =="Map666")
            {
                // Shows the best score under "ScoreMap666_levelL1", or 0 when nothing is saved.
                if(PlayerPrefs.GetInt("ScoreMap666_levelL1").ToString() != "0")
                {
                    starsCount.text ="最高分："+ PlayerPrefs.GetInt("ScoreMap666_levelL1").ToString() ;
                }
                else
                {
                    starsCount.text = "最高分：" +"0" ;
                }
             
            }
            else{
            starsCount.text = starsNum.ToString()+"/"+30.ToString();
            }
           
        }
        
    }
    public void Selected()
    {
        if (isSelect)
        {
            panel.SetActive(true);
        
            map.SetActive(false);
            //设置当前地图的名称
            PlayerPrefs.SetString("nowMap", gameObject.name);
            string name = gameObject.name;
            // Takes the last character as the chapter number: "Map3" gives "第 3 章"; for "Map666"
            // the digit is read but not used.
            int index = int.Parse(name.Substring(name.Length - 1));
            if (name == "Map666")
            {
                PlayerPrefs.SetString("nowLevel", "levelL1");
                SceneManager.LoadScene(2);
            }
            else
            {
               
                zhangJie.text = "第 "+index.ToString()+" 章";
            }


            }
    }
}
