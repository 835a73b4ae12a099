/*
 * Drives the scene through Game.Frame, 0.1 s per frame, and checks the player's position and pose,
 * the hazards, the live piece count and the rising object after set numbers of frames. Each test
 * gets a fresh instance whose constructor sends console output to a StringWriter and rebuilds the
 * scene, so lines printed through Debug.Log, such as the round's end message, can be searched.
 * Keys passed to Frames stay held for every frame of that call, so a key-down registers only on
 * its first frame.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// One class: the engine's state is static. The scene's fixed seed keeps the player's piece for 10 s.
public class GameTests
{
    System.IO.StringWriter output = new();
    PlayerMovement player => Game.Player.GetComponent<PlayerMovement>();

    public GameTests()
    {
        Console.SetOut(output);
        Game.Scene();
    }

    static void Frames(int count, params KeyCode[] keys)
    {
        for (var i = 0; i < count; i++) Game.Frame(keys);
    }

    static Vector3 Position => Game.Player.transform.position;
    static Vector3[] Hazards => Game.Tagged("CircleofDoom").Select(h => h.transform.position).ToArray();
    static int Pieces => Game.Tagged("Platforms").Length;

    // The sprite, then 1 for each enabled collider: crouching, idling, jumping.
    string Pose => player.spriteRenderer.sprite.name + string.Concat(typeof(PlayerMovement).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
        .Select(f => f.GetValue(player)).OfType<BoxCollider2D>().Select(c => c.enabled ? 1 : 0));

    /// <summary>
    /// Expects the round over with the player out of play; then one frame holding R must bring the
    /// player back to the origin, idling, with all 25 pieces live again.
    /// </summary>
    void AssertRoundOverThenBackWithR()
    {
        Assert.Contains("Game Over!", output.ToString());
        Assert.True(player.gameOver && !Game.Player.activeInHierarchy);
        Frames(1, KeyCode.R);
        Assert.True(Game.Player.activeInHierarchy && !player.gameOver);
        Assert.Equal((new Vector3(), "idling010"), (Position, Pose));
        Assert.Equal(25, Pieces);
    }

    [Fact]
    public void WalkingMovesTwoUnitsASecond()
    {
        // Ten frames right at two units a second reach x 2, and five frames left bring the player
        // back to 1.
        Frames(10, KeyCode.D);
        Frames(5, KeyCode.A);
        Assert.Equal(1, Position.x, 3);
    }

    [Fact]
    public void JumpingRisesOnceWithTheJumpingSprite()
    {
        Frames(1, KeyCode.Space);
        Assert.StartsWith("jumping", Pose);
        Frames(1);
        Frames(1, KeyCode.W);
        Assert.True(Position.y > 0 && player.playerRb2D.velocity.y < 4);
    }

    [Fact]
    public void CrouchingOnTheGroundOnlyThenLandingIdles()
    {
        Frames(2, KeyCode.S);
        Assert.Equal("crouching100", Pose);
        Frames(1);
        Assert.Equal("idling010", Pose);
        Frames(1, KeyCode.Space);
        Frames(1, KeyCode.LeftControl);
        Assert.Equal("jumping010", Pose);
        Frames(11);
        Assert.Equal((0, "idling010"), (Position.y, Pose));
    }

    [Fact]
    public void AFallEndsTheRoundAndRBringsThePlayerBack()
    {
        Frames(75, KeyCode.A, KeyCode.S);
        Assert.True(Position.y < -4);
        AssertRoundOverThenBackWithR();
        Frames(1, KeyCode.Space);
        Assert.True(Position.y > 0);
    }

    [Fact]
    public void AHazardEndsTheRoundUntilR()
    {
        Frames(124);
        Assert.Empty(Hazards);
        Assert.Equal(22, Pieces);
        AssertRoundOverThenBackWithR();
        Assert.Contains(new Vector3(14, 0, 0), Hazards);
    }

    [Fact]
    public void HazardsSpawnAtThePlayersHeightAndFlyLeft()
    {
        // The first hazard appears on frame 50 at x 14 and moves one unit a frame, so after 31
        // more frames it is at 14 - 31 = -17. Two frames later it is gone, and the second hazard,
        // spawned on frame 65, is at 14 - 18 = -4.
        Frames(49);
        Assert.Empty(Hazards);
        Frames(1);
        Assert.Equal(new[] { new Vector3(14, 0, 0) }, Hazards);
        Frames(10);
        Frames(4, KeyCode.Space);
        var height = Position.y;
        Frames(1);
        Assert.Equal(new Vector3(14, height, 0), Hazards[1]);
        Frames(16);
        Assert.Equal(-17, Hazards[0].x, 3);
        Frames(2);
        Assert.Equal(-4, Hazards[0].x, 3); // the first went past -18
    }

    [Fact]
    public void TheRisingObjectClimbsOneUnitASecond()
    {
        Frames(100);
        Assert.Equal(10, Game.Rising.transform.position.y, 3);
    }

    [Fact]
    public void ThePlatformCrumblesEveryThreeSecondsThenStops()
    {
        // The player is out of play, the round on. Destroy waits for the frame's end, so a sixth piece goes.
        Frames(1);
        Game.Player.SetActive(false);
        Frames(28);
        // After 29 frames (2.9 s) nothing has crumbled yet; by 6 s two pieces are gone, and by 36
        // s six are gone with none after.
        Assert.Equal(25, Pieces);
        Frames(31);
        Assert.Equal(23, Pieces);
        Frames(300);
        Assert.Equal(19, Pieces);
    }
}
