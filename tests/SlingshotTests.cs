using UnityEngine;
using Xunit;

public class SlingshotTests
{
    [Fact]
    public void ReleasedPlantFliesWithItsPullAndTheSeatGoes()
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
        Assert.Equal(pull.x * 14 * plant.ThrowSpeed, velocity.x, 4);
        Assert.Equal(pull.y * 14 * plant.ThrowSpeed, velocity.y, 4);
        Assert.Equal(0.6f, pull.x, 4);
        Assert.False(seat);
    }
}
