/*
 * Forwards a win trigger to GameManager.instance.WinLevel.
 */
using UnityEngine;

public class Win : MonoBehaviour
{
    public void ShowStar()
    {
        GameManager.instance.WinLevel();
    }
}
