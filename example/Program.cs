// The start: does the engine's part (the game's scenes and prefabs, scene 0 first) and plays as a
// player would, from the title screen through a won level to the next one, printing each step.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

UnityEngine.Random.InitState(1);
Scenes.Register();
SceneManager.LoadScene(0);
Host.Frame();
var title = Host.Find("Title").GetComponent<ShowBackground>();
Play.Step("1. Title screen showing " + (title.bird1.activeSelf ? "bird1" : "plant1") + ": press start (ShowBackground.InGame)");
title.InGame();
Host.Frame();
Play.Step("Map screen: choose Map1 (MapSelect.Selected)");
Host.Find("Map1").GetComponent<MapSelect>().Selected();
Host.Frame();
Play.Step("Level list: choose L1 (ListSelect.Selected)");
Host.Find("L1").GetComponent<ListSelect>().Selected();
Play.Step("Loading: " + Host.Find("Loading").GetComponent<SetPage>().textShow.text);
Play.Until(() => Host.Scene == 3 && GameManager.instance);
Play.Step("The level stands: plants " + string.Join(", ", GameManager.instance.birds.Select(p => p.plantType))
    + "; pigs " + string.Join(", ", GameManager.instance.pigs.Select(p => p.pigType)));

Play.Step("2. Launch plants until no pig is left");
var ground = Host.Find("Ground");
while (GameManager.instance.pigs.Count > 0)
{
    Host.Frame();
    var plant = GameManager.instance.birds[0];
    Play.Launch(plant, plant.middlePos.position + new Vector3(-2, -1));
    var velocity = plant.GetComponent<Rigidbody2D>().velocity;
    Play.Step("Launched " + plant.plantType + " with velocity " + velocity);
    Host.Run(0.2f);
    var pig = GameManager.instance.pigs[0];
    plant.transform.position = pig.transform.position;
    Host.Collide(plant.gameObject, pig.gameObject, velocity);
    Play.Step(plant.plantType + " hit " + pig.pigType + "; its blood is " + pig.pigBlood + ", pigs left " + GameManager.instance.pigs.Count);
    Host.Collide(plant.gameObject, ground, velocity);
    Play.Until(() => !plant);
    Play.Step(plant.plantType + " reached the ground and went");
}

Play.Step("3. No pig is left");
Play.Until(() => GameManager.instance.winUI.activeSelf);
Play.Step("The win panel shows; its animation event: Win.ShowStar");
GameManager.instance.winUI.SendMessage("ShowStar");
Play.Until(() => GameManager.instance.starsUI.All(s => s.activeSelf));
Play.Step("Stars shown: " + GameManager.instance.starsUI.Count(s => s.activeSelf) + "; saved for Map1_levelL1: "
    + PlayerPrefs.GetInt("Map1_levelL1") + "; total: " + PlayerPrefs.GetInt("totalNum"));

Play.Step("4. Next level (GameManager.NextLevel)");
GameManager.instance.NextLevel();
Host.Frame();
var loaded = PlayerPrefs.GetString("nowMap") + "_" + PlayerPrefs.GetString("nowLevel");
Play.Step("Loaded: scene " + Host.Scene + ", " + loaded + (Host.Find(loaded + "(Clone)") ? " stands" : " is missing"));

// The player's hand: the mouse on the screen, and frames until something shows.
public static class Play
{
    public static void Step(string text) => Console.WriteLine("== " + text);

    // The screen point over a world point, with the camera where it stands.
    public static Vector3 Screen(Vector3 world) =>
        new Vector3(world.x - Camera.main.transform.position.x, world.y - Camera.main.transform.position.y, 0);

    // Runs frames until the condition holds, for at most the given time.
    public static bool Until(Func<bool> done, float seconds = 10)
    {
        for (int frame = 0; !done(); frame++)
        {
            if (frame > seconds * 60) return false;
            Host.Frame();
        }
        return true;
    }

    // Presses the plant and drags it to the world point.
    public static void Drag(Plant plant, Vector3 to)
    {
        Host.MouseDown(Screen(plant.transform.position), plant.gameObject);
        Host.Frame();
        Input.mousePosition = Screen(to);
        Host.Frame();
    }

    public static void Launch(Plant plant, Vector3 to)
    {
        Drag(plant, to);
        Host.MouseUp(Input.mousePosition, plant.gameObject);
    }
}
