/*
 * Exercises how pigs take damage from contacts and how each pig type's skill behaves, by building
 * small levels through Game, driving collisions, triggers, frames and timed runs through Host, and
 * checking blood, UI text, sounds, animator flags and which objects survive. Most tests read their
 * results from GameManager's pigs and birds lists, which the level setup fills. Timings are
 * checked by running just short of and just past a threshold, so each test pins both the earliest
 * and the latest moment a change may appear.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PigTests
{
    [Fact]
    public void ContactTakesBloodShowsHurtOnceAndKillsAtZero()
    {
        // A level with one CapPig; birds[0] serves as the plant that hits it in every collision
        // below.
        var manager = Game.Level(pigs: new[] { "CapPig" });
        var pig = manager.pigs[0];
        var plant = manager.birds[0].gameObject;
        // An upward contact at speed 5 must leave 35 blood, and the slider and the text label must
        // show the same value, so all three are updated together.
        Host.Collide(plant, pig.gameObject, new Vector2(0, 5));
        Assert.Equal(35, pig.pigBlood, 4);
        Assert.Equal(35, pig.healthBar.slider.value);
        Assert.Equal("35", pig.healthBar.bloodNum.text);
        // A second contact at speed 4 must play the hurt sound exactly once and swap the sprite to
        // the hurt version.
        var output = Game.Output(() => Host.Collide(plant, pig.gameObject, new Vector2(4, 0)));
        Assert.Equal(1, output.Count("sound: hurt"));
        Assert.Equal("CapPigHurt", pig.GetComponent<SpriteRenderer>().sprite.name);
        // A third, slower hit at speed 1 must not replay the hurt sound, so the hurt reaction
        // fires only once per pig.
        output = Game.Output(() => Host.Collide(plant, pig.gameObject, new Vector2(1, 0)));
        Assert.Equal(0, output.Count("sound: hurt"));
        // The position is taken before the killing hit because the Boom must appear exactly where
        // the pig stood.
        var at = pig.transform.position;
        Host.Collide(plant, pig.gameObject, new Vector2(10, 0));
        // The pig leaves manager.pigs and the slider shows 0 during the killing collision itself,
        // while the GameObject is gone only after the next frame.
        Assert.Empty(manager.pigs);
        Assert.Equal(0, pig.healthBar.slider.value);
        Host.Frame();
        Assert.False(pig);
        var boom = Host.Find("Boom(Clone)");
        Assert.Equal(at, boom.transform.position);
        // Boom removes itself through the DestorySelf message, spelled as the receiving method
        // expects.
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
        // Only Plant rows and the DPG row launch the named plant; every other row uses a
        // PeaShooter. Each level holds a plain Pig and the tested pig type.
        var manager = Game.Level(new[] { tag == "Plant" || kind == "DPG" ? kind : "PeaShooter" }, new[] { "Pig", pigType });
        var pig = Host.Find(pigType).GetComponent<Pig>();
        // The hitting object is the plant itself for Plant rows, the DPG hit object for the DPG
        // row, and a freshly tagged object otherwise.
        var other = tag == "Plant" ? manager.birds[0].gameObject : kind == "DPG" ? Game.DPGHit(manager.birds[0]) : Game.Tagged(tag);
        if (tag == "Bullet") other.AddComponent<Bullet>().bulletType = kind;
        if (tag == "Skill" && kind != "DPG") other.AddComponent<PlantSkill>().plantType = kind;
        (other.GetComponent<Rigidbody2D>() ?? other.AddComponent<Rigidbody2D>()).mass = mass;
        Host.Collide(other, pig.gameObject, new Vector2(0, speed));
        // Each pig is taken to start at 50 blood; for the Ground/Pig row, mass 3 and speed 2,
        // blood must end at 47, and for Egg hitting CapPig it must end at 20.
        Assert.Equal(50 - damage, pig.pigBlood, 3);
    }

    [Fact]
    public void EatFlowerHurtsAPigOnceAndDPGOnceAFifthOfASecond()
    {
        // A flying DPG with a Pig and a CapPig. EatFlower hits the first pig, DPG hits the second,
        // and each should deal 30 once.
        var plant = Game.Flying("DPG", new[] { "Pig", "CapPig" });
        var (eaten, shouted) = (GameManager.instance.pigs[0], GameManager.instance.pigs[1]);
        var eat = Game.Tagged("Skill");
        eat.AddComponent<PlantSkill>().plantType = "EatFlower";
        // The click happens before the DPG hit object is taken, presumably to start the DPG skill.
        Game.Click(shouted.transform.position);
        var dpg = Game.DPGHit(plant);
        // EatFlower hits the same pig twice with no time in between and must deal 30 only once,
        // leaving 20.
        Host.Collide(eat, eaten.gameObject, default);
        Host.Collide(dpg, shouted.gameObject, default);
        Host.Collide(eat, eaten.gameObject, default);
        // The second DPG hit comes within the fifth of a second, so even at speed 9 it must not
        // add damage.
        Host.Collide(dpg, shouted.gameObject, new Vector2(0, 9));
        Assert.Equal(20, eaten.pigBlood);
        Assert.Equal(20, shouted.pigBlood);
        Assert.Equal("20", shouted.healthBar.bloodNum.text);
        // After 0.25 s EatFlower still skips its pig, while DPG may hit again and takes the second
        // pig from 20 to -10.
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
        // A CapPig must bring exactly three objects tagged Cap.
        var caps = GameObject.FindGameObjectsWithTag("Cap");
        Assert.Equal(3, caps.Length);
        float Radius(GameObject cap) => Vector3.Distance(cap.transform.position, pig.transform.position);
        // The radii are captured in the same order as caps, so the index in the Select at 99 pairs
        // each cap with its own starting radius.
        var radii = caps.Select(Radius).ToArray();
        var start = caps[0].transform.position;
        Host.Run(0.5f);
        // Over half a second the first cap must move more than 0.5 units, while every radius stays
        // the same to three decimals, which means the caps circle the pig.
        Assert.True(Vector3.Distance(start, caps[0].transform.position) > 0.5f);
        Assert.All(caps.Select((c, i) => Radius(c) - radii[i]), d => Assert.Equal(0, d, 3));
        // Once the pig dies, every cap must be destroyed after the next frame.
        pig.Dead();
        Host.Frame();
        Assert.All(caps, c => Assert.False(c));
    }
}

public class PigSkillTests
{
    [Theory]
    [InlineData("Plant", 3)]
    [InlineData("Bullet", 4)]
    public void BangPigSwingsAndHopsOnceWhenAPlantOrBulletComesNear(string tag, float reach)
    {
        // The plant or bullet starts 0.1 beyond the reach (3 for plants, 4 for bullets) to the
        // pig's left, so in the first frame the pig must not move.
        var pig = Game.Level(pigs: new[] { "BangPig" }).pigs[0];
        var body = pig.GetComponent<Rigidbody2D>();
        var bat = Host.Find("Bat(Clone)").transform;
        var near = Game.Tagged(tag, pig.transform.position + new Vector3(-reach - 0.1f, 0));
        Host.Frame();
        Assert.Equal(0, body.velocity.magnitude);
        var swing = bat.eulerAngles.z;
        // Moving 0.2 right puts the object 0.1 inside the reach; the pig must then hop with upward
        // speed of at least 10, and the bat must turn one frame later.
        near.transform.position += new Vector3(0.2f, 0);
        Host.Frame();
        Assert.True(body.velocity.y >= 10);
        Host.Frame();
        Assert.NotEqual(swing, bat.eulerAngles.z);
        // The object stays near, yet after the velocity is cleared half a second must pass with no
        // second hop.
        body.velocity = default;
        Host.Run(0.5f);
        Assert.Equal(0, body.velocity.magnitude);
    }

    [Fact]
    public void BucketPigGivesPigsBucketsFromFiveSecondsOnWhileOthersAreLeft()
    {
        var manager = Game.Level(pigs: new[] { "BucketPig", "Pig" });
        var animator = manager.pigs[0].GetComponent<Animator>();
        // isCreateBucket must still be false at 4.9 s and true by 5.1 s.
        Host.Run(4.9f);
        Assert.False(animator.GetBool("isCreateBucket"));
        Host.Run(0.2f);
        Assert.True(animator.GetBool("isCreateBucket"));
        // By 8 s a single pig is tagged SoldierPig, with 125 blood and the bucket parented to it.
        Host.Run(2.9f);
        var soldier = Assert.Single(GameObject.FindGameObjectsWithTag("SoldierPig"));
        Assert.Equal(125, soldier.GetComponent<Pig>().pigBlood);
        Assert.Equal(soldier.transform, Host.Find("Bucket(Clone)").transform.parent);
        // By 15.9 s a second pig must carry a bucket, and by 20.9 s isCreateBucket must be false
        // again.
        Host.Run(7.9f);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("SoldierPig").Length);
        Host.Run(5);
        Assert.False(animator.GetBool("isCreateBucket"));
    }

    [Fact]
    public void PinkPigTurnsToPaperOnceAtHurtBloodAndThePaperThenBlocks()
    {
        var manager = Game.Level(pigs: new[] { "PinkPig" });
        var pig = manager.pigs[0];
        var paper = Host.Find("Paper");
        var bullet = Game.Tagged("Bullet");
        // Before the pig reaches hurtBlood, the paper must let a bullet survive contact.
        Host.Collide(paper, bullet, default);
        Host.Frame();
        Assert.True(bullet);
        // Setting blood to hurtBlood must trigger the paper form within half a second, with one
        // paper sound and isPaper set.
        pig.pigBlood = pig.hurtBlood;
        var output = Game.Output(() => Host.Run(0.5f));
        Assert.Equal(1, output.Count("sound: paper"));
        Assert.True(pig.GetComponent<Animator>().GetBool("isPaper"));
        var plant = manager.birds[0];
        // Now the paper destroys both a plant and a bullet on contact, and the pig must end at one
        // below hurtBlood.
        Host.Collide(paper, plant.gameObject, default);
        Host.Collide(paper, bullet, default);
        Host.Frame();
        Assert.False(plant);
        Assert.False(bullet);
        Assert.Equal(pig.hurtBlood - 1, pig.pigBlood);
    }

    [Fact]
    public void GLQPigRunsOrThrowsBombsOnItsAnimationEvents()
    {
        var pig = Game.Level(pigs: new[] { "GLQPig" }).pigs[0].gameObject;
        var animator = pig.GetComponent<Animator>();
        GameObject[] Bombs() => Game.Named("Bomb(Clone)");
        // Attack must set exactly one of isRun and isAttack. The loop resets with GLQPigEndSkill
        // and retries until the attack branch comes up, failing after 30 tries.
        for (int tries = 0; !animator.GetBool("isAttack"); tries++)
        {
            pig.SendMessage("GLQPigEndSkill");
            pig.SendMessage("Attack");
            Assert.NotEqual(animator.GetBool("isRun"), animator.GetBool("isAttack"));
            Assert.True(tries < 30);
        }
        // BeginGLQAttack must produce two bombs within half a second, the first moving upward, and
        // StopGLQAttack must add none over the next half second.
        pig.SendMessage("BeginGLQAttack");
        Host.Run(0.5f);
        Assert.Equal(2, Bombs().Length);
        Assert.True(Bombs()[0].GetComponent<Rigidbody2D>().velocity.y > 0);
        pig.SendMessage("StopGLQAttack");
        Host.Run(0.5f);
        Assert.Equal(2, Bombs().Length);
        pig.SendMessage("GLQPigEndSkill");
        Assert.False(animator.GetBool("isAttack"));
    }

    [Fact]
    public void GLQBombDestroysPlantsAndBulletsThatHitItAndExplodesAfterFiveSeconds()
    {
        var manager = Game.Level(pigs: new[] { "GLQPig" });
        // skillObjects[0] is spawned directly as the bomb, so the plant and bullet contacts are
        // tested without running the pig's skill.
        var bomb = Object.Instantiate(manager.pigs[0].skillObjects[0], new Vector3(0, 5), Quaternion.identity);
        var plant = manager.birds[0];
        var bullet = Game.Tagged("Bullet");
        Host.Collide(bomb, plant.gameObject, default);
        Host.Collide(bomb, bullet, default);
        Host.Frame();
        Assert.False(plant);
        Assert.False(bullet);
        // The bomb must still exist at 4.9 s, be gone by 5.1 s, and leave a Boom at its position.
        Host.Run(4.9f);
        Assert.True(bomb);
        Host.Run(0.2f);
        Assert.False(bomb);
        Assert.Contains(Game.Named("Boom(Clone)"), b => b.transform.position.Equals(bomb.transform.position));
    }

    [Fact]
    public void DoorFollowsItsPigAndStaysWhenItGoes()
    {
        Game.Level(pigs: new[] { "Pig", "Door" });
        var pig = Host.Find("Pig");
        var door = Host.Find("Door").transform;
        // With the pig moved to (2, 3), the door must sit at (1.5, 3.2), an offset of (-0.5, 0.2)
        // from its pig.
        pig.transform.position = new Vector3(2, 3);
        Host.Frame();
        Assert.Equal(1.5f, door.position.x, 4);
        Assert.Equal(3.2f, door.position.y, 4);
        // After the pig dies, the door must stay where it was instead of being removed.
        pig.GetComponent<Pig>().Dead();
        Host.Run(0.1f);
        Assert.Equal(1.5f, door.position.x, 4);
    }

    [Fact]
    public void MuBeiDeathSendsItsTombPigsFiveUp()
    {
        var manager = Game.Level(pigs: new[] { "MuBei" });
        var mubei = manager.pigs[0];
        var at = mubei.transform.position;
        // One second after MuBei dies, its tomb pigs must sit within 0.1 of its former position
        // plus (-1, 5), (1, 5) and (0, 5), in muBeiPigs order.
        mubei.Dead();
        Host.Run(1);
        var ups = new[] { new Vector3(-1, 5), new Vector3(1, 5), new Vector3(0, 5) };
        Assert.All(mubei.muBeiPigs.Select((t, i) => Vector3.Distance(t.transform.position, at + ups[i])), d => Assert.InRange(d, 0, 0.1f));
        // The tomb pigs must be Dynamic bodies, and manager.pigs must hold three entries.
        Assert.All(mubei.muBeiPigs, t => Assert.Equal(RigidbodyType2D.Dynamic, t.GetComponent<Rigidbody2D>().bodyType));
        Assert.Equal(3, manager.pigs.Count);
    }

    [Fact]
    public void KingDancerBringsOutATombPigAnAttackOnAlternateSidesAndItsDeathKillsTheRest()
    {
        var manager = Game.Level(pigs: new[] { "KingDancer" });
        var king = manager.pigs[0];
        var tombs = king.muBeiPigs;
        // Two attacks must bring out tomb pigs 0 and 1 at (2, 4) and (-2, 4) from the king, on
        // opposite sides, while tomb pig 2 stays at (0, -5).
        king.gameObject.SendMessage("Attack");
        king.gameObject.SendMessage("Attack");
        Host.Run(1);
        Assert.Equal(king.transform.position + new Vector3(2, 4), tombs[0].transform.position);
        Assert.Equal(king.transform.position + new Vector3(-2, 4), tombs[1].transform.position);
        Assert.Equal(king.transform.position + new Vector3(0, -5), tombs[2].transform.position);
        // The king's death must destroy only tomb pig 2, which was never brought out; the two
        // released ones survive and manager.pigs holds two.
        king.Dead();
        Host.Frame();
        Assert.True(tombs[0] && tombs[1]);
        Assert.False(tombs[2]);
        Assert.Equal(2, manager.pigs.Count);
    }

    [Fact]
    public void EggHittingAPigGoesAndEggGroundBlowsUpOneEggWhereItTouched()
    {
        var manager = Game.Level(pigs: new[] { "Pig", "Egg", "Egg", "Egg" });
        var eggs = Game.Named("Egg");
        var ground = Host.Find("Ground");
        // An egg touching a pig must be gone between 0.05 and 0.15 s later and leave the pig's
        // blood at 50.
        Host.Collide(eggs[0], manager.pigs[0].gameObject, default);
        Host.Run(0.05f);
        Assert.True(eggs[0]);
        Host.Run(0.1f);
        Assert.False(eggs[0]);
        Assert.Equal(50, manager.pigs[0].pigBlood);

        var touched = eggs[1].transform.position;
        // eggs[1] stays in the ground trigger, while eggs[2] only enters it. eggs[1] is then moved
        // 5 up, and it must blow up at the point where it touched, not where it is now. eggs[2]
        // must survive.
        Host.Trigger(ground, eggs[1], stay: true);
        Host.Trigger(ground, eggs[2]);
        eggs[1].transform.position += new Vector3(0, 5);
        Host.Run(0.6f);
        Assert.False(eggs[1]);
        Assert.True(eggs[2]);
        Assert.Contains(Game.Named("Boom(Clone)"), b => b.transform.position.Equals(touched));
    }
}
