/*
 * Exercises how a level ends and what its buttons do. Winning saves the stars and a running total,
 * then shows the panel and the stars on a delay. Losing follows a delay after the last plant is
 * gone. The replay, home, next-level and pause buttons switch scenes and time scale. Each delay is
 * checked by running the host just short of and just past its moment.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void WinSavesTheStarsAndTheTotalThenShowsThePanelAndTheStarsOneByOne()
    {
        var manager = Game.Level(pigs: new[] { "Pig" });
        PlayerPrefs.SetInt("Map2_levelL3", 2);
        manager.pigs[0].Dead();
        var output = Game.Output(() => Host.Run(1.45f));
        Assert.Equal(3, PlayerPrefs.GetInt("Map1_levelL1"));
        // The total adds this level's 3 stars to the 2 stored for Map2_levelL3, giving 5.
        Assert.Equal(5, PlayerPrefs.GetInt("totalNum"));
        Assert.Equal(1, output.Count("sound: win"));
        Assert.False(manager.winUI.activeSelf);
        Host.Run(0.1f);
        Assert.True(manager.winUI.activeSelf);
        bool[] Shown() => manager.starsUI.Select(s => s.activeSelf).ToArray();
        output = Game.Output(() => manager.winUI.SendMessage("ShowStar"));
        Assert.Equal(new[] { true, false, false }, Shown());
        Assert.Equal(1, output.Count("sound: star"));
        // After ShowStar starts them, the stars appear one at a time about half a second apart.
        Host.Run(0.55f);
        Assert.Equal(new[] { true, true, false }, Shown());
        Host.Run(0.5f);
        Assert.Equal(new[] { true, true, true }, Shown());
    }

    [Theory]
    [InlineData(2, 3, 3)]
    [InlineData(1, 2, 2)]
    [InlineData(0, 1, 2)]
    public void StarsCountThePlantsNotLaunchedAndTheBestIsKept(int waiting, int stars, int saved)
    {
        var manager = Game.Level(pigs: new[] { "Pig" });
        PlayerPrefs.SetInt("Map1_levelL1", 2);
        var plant = manager.birds[0];
        Play.Launch(plant, plant.middlePos.position + new Vector3(-1, 0));
        // RemoveRange drops 3 - waiting entries after birds[0], the launched plant. The data
        // expect one star more than waiting, and the saved value keeps the larger of the new stars
        // and the 2 stored before, so waiting 0 earns 1 star but keeps 2.
        manager.birds.RemoveRange(1, 3 - waiting);
        manager.pigs[0].Dead();
        Host.Run(1.6f);
        manager.winUI.SendMessage("ShowStar");
        Host.Run(1.5f);
        Assert.Equal(stars, manager.starsUI.Count(s => s.activeSelf));
        Assert.Equal(saved, PlayerPrefs.GetInt("Map1_levelL1"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NoPlantLeftWithPigsLosesThreeAndAHalfSecondsLaterUnlessTheLastPigDiesMeanwhile(bool lastPigDies)
    {
        var manager = Game.Level(new[] { "PeaShooter" }, new[] { "Pig" });
        manager.birds[0].DestroySelf();
        var output = Game.Output(() =>
        {
            Host.Run(2);
            if (lastPigDies) manager.pigs[0].Dead();
            // With the pig killed at 2 s, the win path takes over and no lose sound is written.
            Host.Run(1.45f);
        });
        Assert.False(manager.loseUI.activeSelf);
        Host.Run(0.1f);
        Assert.Equal(!lastPigDies, manager.loseUI.activeSelf);
        Assert.Equal(lastPigDies ? 0 : 1, output.Count("sound: lose"));
        Assert.Equal(lastPigDies, manager.winUI.activeSelf);
    }

    [Fact]
    public void LevelButtonsReplayGoHomeAndGoToTheNextLevel()
    {
        var manager = Game.Level();
        manager.AddPig(manager.pigs[0].gameObject);
        Assert.Equal(3, manager.pigs.Count);
        Time.timeScale = 0;
        manager.RePlay();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(3, Host.Scene);
        Assert.False(manager);
        manager.GoHomeList();
        Assert.Equal(1, Host.Scene);
        PlayerPrefs.SetString("nowLevel", "levelL10");
        // From levelL10 the next level leads back to the map scene, while from levelL3 it advances
        // nowLevel to levelL4 and reloads the level scene.
        manager.NextLevel();
        Assert.Equal(1, Host.Scene);
        PlayerPrefs.SetString("nowLevel", "levelL3");
        manager.NextLevel();
        Assert.Equal("levelL4", PlayerPrefs.GetString("nowLevel"));
        Assert.Equal(3, Host.Scene);
    }

    [Fact]
    public void PauseStopsTimeOnItsAnimationAndContinueStartsIt()
    {
        Game.Level();
        var panel = Host.Find("PausePanel");
        var pause = panel.GetComponent<PausePanel>();
        var animator = panel.GetComponent<Animator>();
        pause.Pause();
        Assert.True(pause.blackBg.activeSelf);
        Assert.True(animator.GetBool("isPause"));
        // Time stops only when the pause animation reports its end, not at Pause itself.
        panel.SendMessage("AfterPauseAnim");
        Assert.Equal(0, Time.timeScale);
        pause.Continue();
        Assert.Equal(1, Time.timeScale);
        Assert.False(animator.GetBool("isPause"));
        panel.SendMessage("AfterContinueAnim");
        Assert.False(pause.blackBg.activeSelf);
        Time.timeScale = 0;
        pause.Retry();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(3, Host.Scene);
        Assert.False(panel);
        Time.timeScale = 0;
        pause.Home();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, Host.Scene);
    }
}
