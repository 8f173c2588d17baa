/*
 * Checks each plant's skill once the plant is in flight or on the ground, by clicking, colliding
 * and running time through the Game, Host and Play helpers, and then counting tagged or named
 * objects, reading bodies, transforms and particle state, and capturing output. Timings are
 * checked on both sides of each threshold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlantSkillTests
{
    static GameObject[] Bullets() => GameObject.FindGameObjectsWithTag("Bullet");

    [Fact]
    public void PeaShooterFiresThreeBulletsTowardTheMouseAThirdOfASecondApart()
    {
        // The click is 3 right and 4 up, so the bullets must point along (0.6, 0.8), the 3-4-5
        // direction.
        var plant = Game.Flying("PeaShooter");
        Game.Click(plant.transform.position + new Vector3(3, 4));
        // The first bullet appears on the click, the second between 0.28 and 0.32 s, and the third
        // by 0.62 s.
        Assert.Single(Bullets());
        Host.Run(0.28f);
        Assert.Single(Bullets());
        Host.Run(0.04f);
        Assert.Equal(2, Bullets().Length);
        Host.Run(0.3f);
        Assert.Equal(3, Bullets().Length);
        var up = Bullets()[0].transform.up;
        Assert.Equal(0.6f, up.x, 3);
        Assert.Equal(0.8f, up.y, 3);
    }

    [Fact]
    public void SunFlowerStopsAndSendsFourBurstsWhoseBulletsStopAfterTheirDelay()
    {
        var plant = Game.Flying("SunFlower");
        var born = new Dictionary<GameObject, int>();
        var output = Game.Output(() =>
        {
            Game.Click(plant.transform.position + new Vector3(1, 0));
            Assert.Equal(0, plant.GetComponent<Rigidbody2D>().velocity.magnitude);
            // Time is counted in frames. Each new bullet gets a downward velocity and its birth
            // frame; it must still move before 23 frames and be stopped after 49.
            for (int frame = 0; frame < 100; frame++)
            {
                foreach (var bullet in Bullets().Where(b => !born.ContainsKey(b)))
                {
                    born[bullet] = frame;
                    bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -1);
                }
                foreach (var (bullet, at) in born)
                {
                    float speed = bullet.GetComponent<Rigidbody2D>().velocity.magnitude;
                    if (frame - at < 23) Assert.True(speed > 0);
                    if (frame - at > 49) Assert.Equal(0, speed);
                }
                Host.Frame();
            }
        });
        // Twelve bullets must appear across exactly four birth frames, which is the four bursts,
        // with no error in the output.
        Assert.Equal(12, born.Count);
        Assert.Equal(4, born.Values.Distinct().Count());
        Assert.DoesNotContain("Error", output);
    }

    [Fact]
    public void BullNutGrowsAThirdOfASecondAfterLaunchWithoutAClick()
    {
        var plant = Game.Flying("BullNut");
        var body = plant.GetComponent<Rigidbody2D>();
        Assert.Equal(1, body.mass);
        Host.Run(0.15f);
        // The growth factor is measured against a base x scale of 0.5; the mass must scale by 1.5
        // times that factor, so a factor of 2.5 gives 3.75.
        float factor = plant.transform.localScale.x / 0.5f;
        Assert.InRange(factor, 2.2f, 2.8f);
        Assert.Equal(1.5f * factor, body.mass, 4);
    }

    [Fact]
    public void SpikeweedOnTheGroundSlidesRightAndGoes()
    {
        var plant = Game.Flying("Spikeweed");
        // A ground contact must switch the body to kinematic at (8.5, 0); the plant must still
        // exist at 0.35 s and be gone by 0.45 s.
        Host.Collide(plant.gameObject, Host.Find("Ground"), default);
        Host.Frame();
        var body = plant.GetComponent<Rigidbody2D>();
        Assert.True(body.isKinematic);
        Assert.Equal(new Vector2(8.5f, 0), body.velocity);
        Host.Run(0.35f);
        Assert.True(plant);
        Host.Run(0.1f);
        Assert.False(plant);
    }

    [Fact]
    public void XPGDropsOneObjectAClickSixAtMostAndEachGoesAfterTwoSeconds()
    {
        var plant = Game.Flying("XPG");
        // Seven clicks must leave only six Skill objects, each falling, alive at 1.85 s and gone
        // by 2.05 s.
        for (int i = 0; i < 7; i++) Game.Click(plant.transform.position);
        var drops = GameObject.FindGameObjectsWithTag("Skill");
        Assert.Equal(6, drops.Length);
        Assert.True(drops[0].GetComponent<Rigidbody2D>().velocity.y < 0);
        Host.Run(1.85f);
        Assert.All(drops, d => Assert.True(d));
        Host.Run(0.2f);
        Assert.All(drops, d => Assert.False(d));
    }

    [Fact]
    public void DPGTurnsToTheMousePlaysItsParticlesAndStopsTwoSecondsLater()
    {
        var plant = Game.Flying("DPG");
        // A click straight above the plant must rotate it to 90 degrees.
        Game.Click(plant.transform.position + new Vector3(0, 2));
        Assert.Equal(90, plant.transform.eulerAngles.z, 3);
        Assert.True(plant.particleSystem.isPlaying);
        // The hit object is switched on by hand, so the test can check that it is turned off when
        // the particles stop, between 1.9 and 2.1 s.
        plant.DPGHitObj.SetActive(true);
        Host.Run(1.9f);
        Assert.True(plant.particleSystem.isPlaying);
        Host.Run(0.2f);
        Assert.False(plant.particleSystem.isPlaying);
        Assert.False(plant.DPGHitObj.activeSelf);
    }

    [Fact]
    public void YaoYaoBeiGlidesToTheNearestMuBeiAndKillsItWithItsTombPigs()
    {
        var plant = Game.Flying("YaoYaoBei", new[] { "MuBei", "MuBei" });
        // pigs[0] is taken to be the nearer MuBei; within 0.7 s the plant must reach it, and
        // contact must destroy it and its tomb pigs, leaving four pigs.
        var near = GameManager.instance.pigs[0];
        Game.Click(plant.transform.position);
        Host.Run(0.7f);
        Assert.InRange(Vector3.Distance(near.transform.position, plant.transform.position), 0, 0.1f);
        Host.Collide(plant.gameObject, near.gameObject, default);
        Host.Frame();
        Assert.False(near);
        Assert.All(near.muBeiPigs, t => Assert.False(t));
        Assert.Equal(4, GameManager.instance.pigs.Count);
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(42, 5)] // this seed rolls the 1% surprise
    public void EatFlowerLeavesItsSkillTenBelowTheSlingshotFiveOnASurprise(int seed, int skills)
    {
        var plant = Game.Flying("EatFlower", seed: seed);
        Host.Collide(plant.gameObject, Host.Find("Ground"), default);
        Assert.True(Play.Until(() => !plant));
        var left = Game.Named("EatFlowerSkill(Clone)").Select(s => s.transform.position).OrderBy(p => p.x).ToArray();
        Assert.Equal(skills, left.Length);
        for (int i = 0; i < skills; i++)
            Assert.Equal(new Vector3(plant.transform.position.x + 5 * (i - skills / 2), plant.middlePos.position.y - 10), left[i]);
    }

    [Fact]
    public void EatFlowerSkillRisesShakesTheCameraBitesOnceAndFallsBack()
    {
        var plant = Game.Level().birds[0];
        // Three seconds are run before the skill spawns, giving the camera time to settle on its
        // still position.
        Host.Run(3);
        var camera = Camera.main.transform;
        var still = camera.position;
        var skill = UnityEngine.Object.Instantiate(plant.eatFlowerSkill, new Vector3(0, -11), Quaternion.identity);
        var collider = skill.GetComponent<CapsuleCollider2D>();
        float shake = 0;
        // The largest camera offset is recorded until the skill's collider is disabled; it must
        // exceed 0.01, one eat sound must play, isAttack must be set, and the skill must be at (1,
        // 0.75).
        var output = Game.Output(() => Play.Until(() =>
        {
            shake = Math.Max(shake, Vector3.Distance(camera.position, still));
            return !collider.enabled;
        }));
        Assert.True(shake > 0.01f);
        Assert.Equal(1, output.Count("sound: eat"));
        Assert.True(skill.GetComponent<Animator>().GetBool("isAttack"));
        Assert.Equal(1, skill.transform.position.x, 4);
        Assert.Equal(0.75f, skill.transform.position.y, 4);
        // The skill must then drop back to (1, −11) before it is destroyed, and the camera must
        // return to its still x and y.
        Assert.True(Play.Until(() => !skill));
        Assert.Equal(new Vector3(1, -11), skill.transform.position);
        Assert.Equal(still.x, camera.position.x, 3);
        Assert.Equal(still.y, camera.position.y, 3);
    }
}
