/*
 * Loads scene index 3 in the background half a second after this scene starts. Start first resets
 * a time scale of 0, because the delayed Invoke would never run while time is stopped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevelAsync : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
        Invoke("LoadScence", 0.5f);
    }
    void LoadScence()
    {
        //异步加载关卡场景
        SceneManager.LoadSceneAsync(3);
    }
}
