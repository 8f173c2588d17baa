using System.Linq;
using UnityEngine;
using Xunit;

public class PigTests
{
    static GameObject Near(string tag, Vector3 at)
    {
        var go = new GameObject(tag) { tag = tag };
        go.transform.position = at;
        return go;
    }

    [Fact]
    public void ContactTakesBloodShowsHurtOnceAndKillsAtZero()
    {
        var manager = Game.Level(pigs: new[] { "CapPig" });
        var pig = manager.pigs[0];
        var plant = manager.birds[0].gameObject;
        Host.Collide(plant, pig.gameObject, new Vector2(0, 5));
        Assert.Equal(35, pig.pigBlood, 4);
        Assert.Equal(35, pig.healthBar.slider.value);
        Assert.Equal("35", pig.healthBar.bloodNum.text);
        var output = Game.Output(() => Host.Collide(plant, pig.gameObject, new Vector2(4, 0)));
        Assert.Equal(1, output.Count("sound: hurt"));
        Assert.Equal("CapPigHurt", pig.GetComponent<SpriteRenderer>().sprite.name);
        output = Game.Output(() => Host.Collide(plant, pig.gameObject, new Vector2(1, 0)));
        Assert.Equal(0, output.Count("sound: hurt"));
        var at = pig.transform.position;
        Host.Collide(plant, pig.gameObject, new Vector2(10, 0));
        Assert.Empty(manager.pigs);
        Assert.Equal(0, pig.healthBar.slider.value);
        Host.Frame();
        Assert.False(pig);
        var boom = Host.Find("Boom(Clone)");
        Assert.Equal(at, boom.transform.position);
        boom.SendMessage("DestorySelf");
        Host.Frame();
        Assert.False(boom);
    }

    [Theory]
    [InlineData("Ground", "", "Pig", 3, 2, 3)]
    [InlineData("Ground", "", "Mood", 3, 2, 4.5)]
    [InlineData("Ground", "", "Egg", 3, 2, 2.25)]
    [InlineData("Bullet", "SunFlower", "Pig", 1, 9, 3.45)]
    [InlineData("Bullet", "SunFlower", "Door", 1, 9, 0.69)]
    [InlineData("Bullet", "PeaShooter", "Pig", 1, 9, 21)]
    [InlineData("Plant", "BullNut", "Pig", 2, 1, 6)]
    [InlineData("Plant", "YaoYaoBei", "Pig", 3, 1, 3)]
    [InlineData("Mood", "", "Pig", 13, 1, 3)]
    [InlineData("Cap", "", "Mood", 1, 9, 75)]
    [InlineData("Cap", "", "Pig", 1, 9, 0)]
    [InlineData("Egg", "", "CapPig", 1, 1, 30)]
    [InlineData("Egg", "", "Egg", 1, 1, 0)]
    [InlineData("Skill", "EatFlower", "Door", 1, 9, 60)]
    [InlineData("Skill", "XPG", "Pig", 2, 3, 18)]
    [InlineData("Skill", "DPG", "Door", 1, 9, 1500)]
    public void DamageFollowsTheContactsTagAndThePigsType(string tag, string kind, string pigType, float mass, float speed, float damage)
    {
        var manager = Game.Level(new[] { tag == "Plant" ? kind : "PeaShooter" }, new[] { "Pig", pigType });
        var pig = Host.Find(pigType).GetComponent<Pig>();
        var other = tag == "Plant" ? manager.birds[0].gameObject : Near(tag, default);
        if (tag == "Bullet") other.AddComponent<Bullet>().bulletType = kind;
        if (tag == "Skill") other.AddComponent<PlantSkill>().plantType = kind;
        (other.GetComponent<Rigidbody2D>() ?? other.AddComponent<Rigidbody2D>()).mass = mass;
        Host.Collide(other, pig.gameObject, new Vector2(0, speed));
        Assert.Equal(50 - damage, pig.pigBlood, 3);
    }

    [Fact]
    public void EatFlowerHurtsAPigOnceAndDPGOnceAFifthOfASecond()
    {
        var manager = Game.Level(pigs: new[] { "Pig", "Pig" });
        var (eaten, shouted) = (manager.pigs[0], manager.pigs[1]);
        var eat = Near("Skill", default);
        eat.AddComponent<PlantSkill>().plantType = "EatFlower";
        var dpg = Near("Skill", default);
        dpg.AddComponent<PlantSkill>().plantType = "DPG";
        Host.Collide(eat, eaten.gameObject, default);
        Host.Collide(dpg, shouted.gameObject, default);
        Host.Collide(eat, eaten.gameObject, default);
        Host.Collide(dpg, shouted.gameObject, default);
        Assert.Equal(20, eaten.pigBlood);
        Assert.Equal(20, shouted.pigBlood);
        Host.Run(0.25f);
        Host.Collide(eat, eaten.gameObject, default);
        Host.Collide(dpg, shouted.gameObject, default);
        Assert.Equal(20, eaten.pigBlood);
        Assert.Equal(-10, shouted.pigBlood);
    }

    [Fact]
    public void CapPigCapsCircleItAndGoWithIt()
    {
        var pig = Game.Level(pigs: new[] { "CapPig" }).pigs[0];
        var caps = GameObject.FindGameObjectsWithTag("Cap");
        Assert.Equal(3, caps.Length);
        float Radius(GameObject cap) => Vector3.Distance(cap.transform.position, pig.transform.position);
        var radii = caps.Select(Radius).ToArray();
        var start = caps[0].transform.position;
        Host.Run(0.5f);
        Assert.True(Vector3.Distance(start, caps[0].transform.position) > 0.5f);
        Assert.All(caps.Select((c, i) => Radius(c) - radii[i]), d => Assert.Equal(0, d, 3));
        pig.Dead();
        Host.Frame();
        Assert.All(caps, c => Assert.False(c));
    }
}
