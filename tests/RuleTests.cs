/*
 * Checks edge rules of the example scenes: each test loads its own scene through Play.Load with a
 * fixed seed, drives it with text lines through Play.Run, then reads animator values, materials,
 * private fields and positions. Tests share one global scene and random state, which is why Play's
 * assembly attribute turns off parallel runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules and branches the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void Pose_wraps_run_style_past_5_tint_past_the_last_and_character_past_the_last_row()
    {
        Load("Pose");
        var anim = Scenes.Find<Animator>();
        // Stops as soon as runStyle reaches 5, so the test holds whatever value the scene starts
        // with, using at most five presses.
        for (int press = 0; press < 5 && anim.GetInteger("runStyle") < 5; press++) Run("N");
        Assert.Equal(5, anim.GetInteger("runStyle"));
        Run("N");
        Assert.Equal(0, anim.GetInteger("runStyle"));
        // FurrColors has seven entries, so seven presses come back round to the first tint.
        for (int press = 0; press < 7; press++) Run("C");
        Assert.Equal(FurrColors[0], GameObject.Find("Fur").GetComponent<Renderer>().material.color);
        for (int press = 0; press < 5; press++) Run("P");
        Assert.Equal(0.001f, Face("BottomFace").y, 3);
    }

    [Fact]
    public void A_second_boost_restarts_the_wait()
    {
        Load("MiniGame");
        // Set on the prefab before the first frame, so every bubble the spawner makes gives a
        // speed boost.
        Bubbles(Powerup.PowerupType.Speed);
        var player = Scenes.Find<PlayerPowerupController>();
        Run("");
        Run("touch 3");
        Run("touch 4");
        Assert.Equal((2f, true), (player.speedMultiplier, player.activatePowerup));
        Run("1.1");
        Assert.Equal((1f, false), (player.speedMultiplier, player.activatePowerup));
    }

    [Fact]
    public void Spawner_with_a_given_list_fills_only_its_points()
    {
        Load("MiniGame");
        var point = GameObject.Find("Point2").transform;
        // Replaced before the first frame runs, so the spawner has only this one point to fill.
        Host.Set(Scenes.Find<PowerupSpawner>(), "availableSpawnPoints", new List<Transform> { point });
        Run("");
        Assert.Equal(point, Assert.Single(Scenes.All<Powerup>()).transform.parent);
    }

    [Fact]
    public void A_bubble_with_no_spawner_grants_its_boost_and_stays()
    {
        Load("MiniGame");
        Bubbles(Powerup.PowerupType.Health);
        var player = Scenes.Find<PlayerPowerupController>();
        // Made directly rather than by the spawner, so no spawner tracks this bubble.
        var bubble = Object.Instantiate(Scenes.Find<PowerupSpawner>().powerupPrefab, Vector3.zero, player.transform.rotation);
        Run("");
        // Calls the trigger handler by name, as if the player had touched the bubble.
        bubble.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Run("11");
        Assert.Equal(120, player.health);
        Assert.Equal(4, System.Linq.Enumerable.Count(Scenes.All<Powerup>()));
    }

    [Fact]
    public void Walker_under_a_camera_looking_straight_down_moves_sideways_only()
    {
        Load("Walk");
        Camera.main.transform.forward = new Vector3(0, -1, 0);
        var walker = Scenes.Find<ThidPersonController>().transform;
        Run("Vertical=1 1");
        Near(Vector3.zero, walker.position);
        Run("Horizontal=1 1");
        // Checked to one decimal place only, looser than the two-decimal check above.
        Near(new Vector3(5, 0, 0), walker.position, 1);
    }
}
