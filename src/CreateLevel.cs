/*
 * Builds a Resources path from the saved map and level names and creates that prefab; with nowMap
 * "Map1" and nowLevel "levelL3" it loads "Map1_levelL3".
 */
using UnityEngine;

public class CreateLevel : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        print("第" + PlayerPrefs.GetString("nowMap") + "_" + PlayerPrefs.GetString("nowLevel") + "关");
        Instantiate(Resources.Load(PlayerPrefs.GetString("nowMap")+"_"+PlayerPrefs.GetString("nowLevel")));
    }


}
