/*
 * Checks three things: that spawned shots and birds fly along the expected axis and vanish after a
 * lifetime set by their kind, that the ground ends a shot while a plant lets it pass, and that the
 * bird spawner sends waves from the right. Each test builds Map1 level L1 through Game and runs
 * the host by frames or seconds. It reads a destroyed object as false.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BulletTests
{
    static GameObject Spawn(GameObject prefab, Vector3 at, Vector3 euler) => Object.Instantiate(prefab, at, Quaternion.Euler(euler));

    [Fact]
    public void BulletsMoveAlongTheirUpAxisBirdsAlongTheirRightAndEachLastsByItsType()
    {
        var manager = Game.Level(new[] { "SunFlower", "PeaShooter" });
        var spawner = Host.Find("BirdFly").GetComponent<BirdFly>();
        // Euler z = 90 turns the up axis (0, 1, 0) into (-1, 0, 0), so a shot flying along its up
        // axis heads toward negative x at a constant y.
        var sun = Spawn(manager.birds[0].bullet, new Vector3(0, 5), new Vector3(0, 0, 90));
        var pea = Spawn(manager.birds[1].bullet, new Vector3(0, 5), new Vector3(0, 0, 90));
        // A 180° turn about y maps right (1, 0, 0) to (-1, 0, 0), so the bird flies left from x =
        // -29.
        var bird = Spawn(spawner.birds[0], new Vector3(-29, 5), new Vector3(0, 180, 0));
        Host.Frame();
        Host.Frame();
        Assert.True(pea.transform.position.x < 0 && sun.transform.position.x < 0);
        Assert.Equal(5, pea.transform.position.y, 4);
        Assert.True(bird.transform.position.x < -29);
        Assert.Equal(5, bird.transform.position.y, 4);
        // These runs bound each lifetime, counting the two opening frames: the bird is gone by
        // about 1.9 s, the pea between 1.9 and 2.1 s, and the sun between 3.9 and 4.1 s.
        Host.Run(1.9f);
        Assert.True(pea && sun);
        Assert.False(bird);
        Host.Run(0.2f);
        Assert.False(pea);
        Host.Run(1.8f);
        Assert.True(sun);
        Host.Run(0.2f);
        Assert.False(sun);
    }

    [Fact]
    public void GroundEndsABulletAndPlantsLetItPass()
    {
        var manager = Game.Level();
        var pea = Spawn(manager.birds[0].bullet, new Vector3(0, 5), default);
        Host.Trigger(pea, manager.birds[1].gameObject);
        Host.Run(0.5f);
        Assert.True(pea);
        // Flying at 10 units a second along up for 0.5 s lifts the shot from y = 5 to y = 10.
        Assert.Equal(5 + 10 * 0.5f, pea.transform.position.y, 1);
        Host.Trigger(pea, Host.Find("Ground"));
        Host.Frame();
        Assert.False(pea);
    }

    [Fact]
    public void BirdFlySendsRedOrYellowBirdsFromTheRightEveryInitTime()
    {
        Game.Level();
        var spawner = Host.Find("BirdFly").GetComponent<BirdFly>();
        GameObject[] Birds() => Host.Objects.Where(o => o.GetComponent<Bullet>()?.bulletType.EndsWith("Birds") == true).ToArray();
        string Kind(GameObject bird) => bird.GetComponent<Bullet>().bulletType;
        var first = Birds();
        Assert.InRange(first.Length, spawner.minNum, spawner.maxNum);
        Assert.All(first, b => Assert.Contains(b.transform.position.x, new[] { 26f, 27f, 28f, 29f }));
        Assert.All(first, b => Assert.Equal(-1, b.transform.right.x, 4));
        Assert.All(first, b => Assert.InRange(b.transform.position.y, spawner.minLength, spawner.maxLength));

        // A redTime of 1 against a yellowTime of 1000 gives only yellow birds, and a yellowTime of
        // 0 below gives only red ones.
        spawner.redTime = 1;
        spawner.yellowTime = 1000;
        spawner.minNum = spawner.maxNum = 3;
        var yellow = Birds();
        var output = Game.Output(() => Host.Run(spawner.initTime));
        yellow = Birds().Except(yellow).ToArray();
        Assert.Equal(3, yellow.Length);
        Assert.All(yellow, b => Assert.Equal("yellowBirds", Kind(b)));
        Assert.Equal(3, output.Count("sound: bird"));

        spawner.yellowTime = 0;
        var red = Birds();
        Host.Run(spawner.initTime);
        red = Birds().Except(red).ToArray();
        Assert.Equal(3, red.Length);
        Assert.All(red, b => Assert.Equal("redBirds", Kind(b)));
    }
}
