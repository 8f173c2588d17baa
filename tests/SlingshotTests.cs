/*
 * Covers the slingshot, from pressing and dragging a plant, through the launch velocity and camera
 * follow, to landing and the next plant taking its place. The tests drive mouse input and frames
 * through Host and Play and read the plant's band renderers, seat, flied counter and body.
 */
using UnityEngine;
using Xunit;

public class SlingshotTests
{
    [Fact]
    public void DraggedPlantIsHeldAtMaxDisWithBandsSeatAndTrajectory()
    {
        var plant = Game.Level().birds[0];
        var middle = plant.middlePos.position;
        // A pull of (−3, −4) is 5 long. The plant must be held at maxDis along the same direction,
        // so its x share is −3/5 = −0.6.
        Play.Drag(plant, middle + new Vector3(-3, -4));
        var at = plant.transform.position;
        Assert.Equal(plant.maxDis, Vector3.Distance(at, middle), 4);
        Assert.Equal(-0.6f, (at - middle).x / plant.maxDis, 4);
        // Both band ends and the seat must follow the held plant, and the trajectory must be drawn
        // with 35 points.
        Assert.Equal(at, plant.leftRenderer.GetPosition(1));
        Assert.Equal(at, plant.rightRenderer.GetPosition(1));
        Assert.Equal(at, Host.Find("Seat(Clone)").transform.position);
        Assert.Equal(35, plant.TrajectoryLineRenderer.positionCount);
    }

    [Fact]
    public void PressAwayFromThePlantDoesNothing()
    {
        var plant = Game.Level().birds[0];
        var start = plant.transform.position;
        // A press 3 units to the right of the plant must not start a drag, so nothing moves, flied
        // stays 0 and no seat appears.
        Host.MouseDown(Play.Screen(start + new Vector3(3, 0)), plant.gameObject);
        Host.Frame();
        Host.MouseUp(Input.mousePosition, plant.gameObject);
        Host.Frame();
        Assert.Equal(start, plant.transform.position);
        Assert.Equal(0, plant.flied);
        Assert.Empty(Game.Named("Seat(Clone)"));
    }

    [Fact]
    public void ReleasedPlantFliesWithItsPullAndTheBandsAndSeatGo()
    {
        var plant = Game.Level().birds[0];
        var middle = plant.middlePos.position;
        Play.Drag(plant, middle + new Vector3(-0.6f, -0.3f));
        var seat = Host.Find("Seat(Clone)");
        Assert.True(seat);
        var pull = middle - plant.transform.position;
        Host.MouseUp(Input.mousePosition, plant.gameObject);
        Host.Frame();
        var velocity = plant.GetComponent<Rigidbody2D>().velocity;
        // A pull.x of 0.6 shows that this drag stayed inside maxDis. The velocity is the pull
        // times 14 times ThrowSpeed on each axis.
        Assert.Equal(0.6f, pull.x, 4);
        Assert.Equal(pull.x * 14 * plant.ThrowSpeed, velocity.x, 4);
        Assert.Equal(pull.y * 14 * plant.ThrowSpeed, velocity.y, 4);
        Assert.Equal(1, plant.flied);
        // On release flied becomes 1, both bands snap back to their anchors, and the seat is
        // destroyed.
        Assert.Equal(plant.leftPos.position, plant.leftRenderer.GetPosition(1));
        Assert.Equal(plant.rightPos.position, plant.rightRenderer.GetPosition(1));
        Assert.False(seat);
    }

    [Fact]
    public void CameraFollowsTheFlyingPlantWithinItsBounds()
    {
        var plant = Game.Flying("PeaShooter");
        plant.transform.position = new Vector3(40, 0);
        Host.Run(2);
        // Far right and far left of the level, the camera must stop at x 13.5 and −3.2.
        Assert.Equal(13.5f, Camera.main.transform.position.x, 1);
        plant.transform.position = new Vector3(-40, 0);
        Host.Run(2);
        Assert.Equal(-3.2f, Camera.main.transform.position.x, 1);
    }

    [Fact]
    public void GroundEndsTheFlightAfterATenthOfASecondThenThePlantGoesAndTheNextComes()
    {
        var manager = Game.Level();
        var plant = manager.birds[0];
        var ground = Host.Find("Ground");
        Play.Launch(plant, plant.middlePos.position + new Vector3(-1, 0));
        // A ground contact straight after launch leaves flied at 1; only a contact after 0.1 s
        // raises it to 2.
        Host.Collide(plant.gameObject, ground, default);
        Host.Frame();
        Assert.Equal(1, plant.flied);
        Host.Run(0.1f);
        Host.Collide(plant.gameObject, ground, default);
        Assert.Equal(2, plant.flied);
        var at = plant.transform.position;
        // About 3 s later the plant must be gone from the scene and from birds, with a Boom where
        // it landed, and the next plant must be enabled at middlePos.
        Host.Run(3.1f);
        Assert.False(plant);
        Assert.DoesNotContain(plant, manager.birds);
        Assert.Equal(at, Host.Find("Boom(Clone)").transform.position);
        var next = manager.birds[0];
        Assert.True(next.enabled);
        Assert.Equal(plant.middlePos.position, next.transform.position);
    }
}
