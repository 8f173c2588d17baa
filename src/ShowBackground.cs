/*
 * On load, randomly shows one of two title backgrounds. It also offers button handlers that quit
 * the game, load scene 1 or scene 0, open a web page, or play a clip.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class ShowBackground : MonoBehaviour
{
    public  GameObject bird1;
    public  GameObject plant1;

    private void Awake()
    {
        if (null != bird1 && null != plant1)
        {
            // Random.Range(0, 3) returns 0, 1 or 2, so bird1 shows one time in three and plant1
            // two times in three.
            int ran = Random.Range(0, 3);
            if (ran == 0)
            {
                bird1.SetActive(true);
                plant1.SetActive(false);
            }
            else
            {
                bird1.SetActive(false);
                plant1.SetActive(true);
            }

        }
    }

    public void OutGame()
    {
        OnExitGame();
    }
    public void OnExitGame()
    {
        Application.Quit(); // 退出游戏
    }

    public void InGame()
    {
        SceneManager.LoadScene(1); // 进入游戏
    }
   
    public void ReturnMap()
    {
        SceneManager.LoadScene(1);
    }
    public void ReturnStartGame()
    {
        print("开始界面");
        SceneManager.LoadScene(0);
    }
    public void ToEmotionCenter()
    {
        Application.OpenURL("https://creator-space.example/profile");
    }
 
    public void AudioPlay(AudioClip clip)
    {
        AudioSource.PlayClipAtPoint(clip, transform.position);
    }

}
