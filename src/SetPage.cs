/*
 * Sets the level title from the saved "nowMap" and "nowLevel" strings: "Map2" and "levelL4" become
 * "2 - 4", while "Map666" shows the endless-mode text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class SetPage : MonoBehaviour
{
    public Text textShow;

    private void Awake()
    {
        string Map = PlayerPrefs.GetString("nowMap");
        string Level = PlayerPrefs.GetString("nowLevel");
        string mapNum = Map.Substring(Map.IndexOf("Map") + 3);
        string levelNum = Level.Substring(Level.IndexOf("levelL") + 6);
        if (Map == "Map666")
        {
            textShow.text = "无尽模式";
        }
        else
        {
            textShow.text = mapNum + " - " + levelNum;
        }
    }
}
