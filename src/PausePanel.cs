/*
 * Runs a pause overlay: Pause shows the backdrop and sets the animator's isPause flag, but time
 * freezes only in AfterPauseAnim, so the pause animation itself still plays at normal speed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PausePanel : MonoBehaviour
{

    Animator anim;
    public GameObject blackBg;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void Retry()
    {
  
        // Time.timeScale is global and survives scene loads, so it is reset here or the loaded
        // scene would start frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene(3);
    }

     public void Pause()
    {
        blackBg.SetActive(true);
        anim.SetBool("isPause",true);
    }


    public void Home()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(1);
    }


    public void Continue()
    {
        Time.timeScale = 1;
        anim.SetBool("isPause",false);
    }

    public void AfterPauseAnim(){
        print("暂停");
        Time.timeScale = 0;
    }

    public void AfterContinueAnim(){
        blackBg.SetActive(false);
    }
}
