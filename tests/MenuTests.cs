/*
 * Drives the menu scenes: the title screen's buttons, map selection with its star locks and the
 * endless map's best score, the level list's open and shut levels, the loading scene's title and
 * delayed load, and the scene that builds the saved level. Each test sets PlayerPrefs first and
 * loads a scene by index. It then reads the scene index, object states and written lines to see
 * where each button leads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static MapSelect Map(string name) => Host.Find(name).GetComponent<MapSelect>();

    static void LoadMaps()
    {
        SceneManager.LoadScene(1);
        // One frame passes after the load before the tests read the map objects.
        Host.Frame();
    }

    [Fact]
    public void TitleShowsOneBackgroundAndItsButtonsLoadQuitAndOpen()
    {
        Game.Start();
        SceneManager.LoadScene(0);
        var title = Host.Find("Title").GetComponent<ShowBackground>();
        // Exactly one of the two backgrounds is active, whichever it is.
        Assert.NotEqual(title.bird1.activeSelf, title.plant1.activeSelf);
        title.InGame();
        Assert.Equal(1, Host.Scene);
        title.ReturnStartGame();
        Assert.Equal(0, Host.Scene);
        title.ReturnMap();
        Assert.Equal(1, Host.Scene);
        Assert.Equal(1, Game.Output(title.OutGame).Count("Application.Quit"));
        Assert.Equal(1, Game.Output(title.ToEmotionCenter).Count("Application.OpenURL: https://creator-space.example/profile"));
    }

    [Fact]
    public void MapsUnlockAtTheirStarsAndOpenTheLevelPanel()
    {
        Game.Start();
        PlayerPrefs.SetInt("Map1_levelL1", 1);
        PlayerPrefs.SetInt("Map1_levelL10", 1);
        PlayerPrefs.SetInt("totalNum", 2);
        LoadMaps();
        var first = Map("Map1");
        Assert.False(first.locks.activeSelf);
        Assert.True(first.stars.activeSelf);
        // With two levels at one star and a totalNum of 2, the label reads 2/30. Map2 stays locked
        // at 2 and opens once totalNum is 3.
        Assert.Equal("2/30", first.starsCount.text);
        var second = Map("Map2");
        Assert.True(second.locks.activeSelf);
        Assert.False(second.stars.activeSelf);
        second.Selected();
        Assert.False(second.panel.activeSelf);
        // Selecting a locked map opens nothing and leaves nowMap without a value.
        Assert.Equal("", PlayerPrefs.GetString("nowMap"));

        first.Selected();
        Assert.Equal("Map1", PlayerPrefs.GetString("nowMap"));
        Assert.True(first.panel.activeSelf);
        Assert.False(first.map.activeSelf);
        Assert.Equal("第 1 章", first.zhangJie.text);

        PlayerPrefs.SetInt("totalNum", 3);
        LoadMaps();
        Assert.False(Map("Map2").locks.activeSelf);
        Map("Map2").Selected();
        Host.Frame();
        Host.Find("L1").GetComponent<ListSelect>().Selected();
        // Play.Until runs the host until scene 3 holds a manager, and the written output is then
        // searched for exception text.
        var errors = Game.Output(() => Play.Until(() => Host.Scene == 3 && GameManager.instance));
        Assert.True(Host.Find("Map2_levelL1(Clone)") && GameManager.instance);
        Assert.DoesNotContain("Exception", errors);
    }

    [Fact]
    public void EndlessMapShowsItsBestScoreAndGoesStraightToLoading()
    {
        Game.Start();
        LoadMaps();
        Assert.Equal("最高分：0", Map("Map666").starsCount.text);
        PlayerPrefs.SetInt("ScoreMap666_levelL1", 120);
        // The best score comes from ScoreMap666_levelL1 when the map scene loads again.
        LoadMaps();
        var endless = Map("Map666");
        Assert.Equal("最高分：120", endless.starsCount.text);
        endless.Selected();
        Assert.Equal("Map666", PlayerPrefs.GetString("nowMap"));
        Assert.Equal("levelL1", PlayerPrefs.GetString("nowLevel"));
        // The endless map skips the level panel and goes straight to the loading scene with
        // levelL1.
        Assert.Equal(2, Host.Scene);
    }

    [Fact]
    public void LevelListOpensLevelsAfterStarredOnesAndLoadsTheChosen()
    {
        Game.Start();
        PlayerPrefs.SetInt("Map1_levelL1", 2);
        PlayerPrefs.SetInt("Map1_levelL9", 1);
        PlayerPrefs.SetInt("Map2_levelL2", 3);
        LoadMaps();
        Map("Map1").Selected();
        Host.Frame();
        ListSelect Level(string name) => Host.Find(name).GetComponent<ListSelect>();
        bool Open(string name) => Level(name).GetComponent<Image>().overrideSprite == Level(name).levelBg;
        bool Shown(string name, string child) => Level(name).transform.Find(child).gameObject.activeSelf;

        Assert.True(Open("L1") && Shown("L1", "Num") && !Shown("L1", "BeginNum"));
        Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(Level("L1").stars, s => s.activeSelf));
        Assert.True(Open("L2") && Shown("L2", "BeginNum") && !Shown("L2", "Num"));
        // A level opens when the one before it in the same map has stars. L2 opens after L1, L3
        // stays shut because Map1's L2 has none (Map2's L2 does not count), L9 stays shut despite
        // its own star, and L10 opens after L9.
        Assert.False(Open("L3") || Shown("L3", "BeginNum") || Shown("L3", "Num"));
        Assert.False(Open("L9"));
        Assert.True(Open("L10"));

        // A shut level's button keeps the map scene.
        Level("L3").Selected();
        Assert.Equal(1, Host.Scene);
        var second = Level("L2");
        second.Selected();
        Assert.Equal("levelL2", PlayerPrefs.GetString("nowLevel"));
        Assert.Equal(2, Host.Scene);
        second.ResurnBack();
        Assert.Equal(1, Host.Scene);
    }

    [Theory]
    [InlineData("Map2", "levelL4", "2 - 4")]
    [InlineData("Map666", "levelL1", "无尽模式")]
    public void LoadingShowsTheLevelTitleAndLoadsTheLevelHalfASecondLater(string map, string level, string title)
    {
        Game.Start();
        PlayerPrefs.SetString("nowMap", map);
        PlayerPrefs.SetString("nowLevel", level);
        Time.timeScale = 0;
        SceneManager.LoadScene(2);
        // A normal map's title joins the map number and level number, as in 2 - 4, while the
        // endless map shows a fixed label.
        Assert.Equal(title, Host.Find("Loading").GetComponent<SetPage>().textShow.text);
        // Time was stopped beforehand, yet the scene still switches between 0.45 and 0.55 s.
        Host.Run(0.45f);
        Assert.Equal(2, Host.Scene);
        Host.Run(0.1f);
        Assert.Equal(3, Host.Scene);
    }

    [Fact]
    public void CreateLevelBuildsThePrefabOfTheSavedMapAndLevel()
    {
        Game.Start();
        PlayerPrefs.SetString("nowMap", "Map666");
        PlayerPrefs.SetString("nowLevel", "levelL1");
        SceneManager.LoadScene(3);
        Host.Frame();
        Assert.True(Host.Find("Map666_levelL1(Clone)"));
        // Only the saved map's level is built; no Map1_levelL1 copy exists.
        Assert.Empty(Game.Named("Map1_levelL1(Clone)"));
    }
}
