// One test a feature, played in scene 0 through the stand-in's frames as the program plays them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.Engine;

/// <summary>
/// Each test drives the static Engine through whole frames of scene 0 and checks the game's
/// behaviour from what the scene then holds. The constructor reloads the scene, so the shared
/// static scene is replaced for each test, and the helpers below play frames, wipe out asteroids,
/// restart and compare vectors. Tests that move or reposition objects do so between frames, because
/// scripts only act inside Frame.
/// </summary>
public class GameTests
{
    // Each test builds scene 0 and plays its first frame.
    public GameTests()
    {
        Load(Program.BuildScene);
        // Scripts start only inside a frame, so this one frame makes every script in the new scene
        // ready.
        Frame();
    }

    [Fact]
    public void UpArrowPushesTheRocketTheWayItFacesAndTheSideArrowsTurnIt()
    {
        Rigidbody2D body = Find<Rocket>().Single().GetComponent<Rigidbody2D>();
        Frame(KeyCode.LeftArrow);
        Assert.True(body.rotation > 0);
        // Spin carries over between steps, so the left turn's spin must first be undone before the
        // rotation drops below zero.
        Play(3, KeyCode.RightArrow);
        Assert.True(body.rotation < 0);
        // Read before the frame, since FixedUpdate pushes before Step turns the body further with
        // its leftover spin.
        Vector3 facing = body.transform.up;
        Frame(KeyCode.UpArrow);
        // With mass 1 and deltaTime 0.02, a velocity of 0.04 along facing after one frame from
        // rest means a push of 2 that frame.
        Near(facing * 0.04f, body.velocity);
    }

    [Fact]
    public void SpacePutsAShotAheadOfTheRocketTurnedLikeItMovingWithItAndPushedForward()
    {
        // Moving and turning first keeps the offset, rotation and velocity checks from passing at
        // zero.
        Frame(KeyCode.UpArrow, KeyCode.LeftArrow);
        Frame(KeyCode.Space);
        Rigidbody2D rocket = Find<Rocket>().Single().GetComponent<Rigidbody2D>();
        Rigidbody2D shot = Find<Projectile>().Single().GetComponent<Rigidbody2D>();
        Near(rocket.position + rocket.transform.up * 0.7f, shot.position);
        Assert.Equal(rocket.rotation, shot.rotation);
        // The shot's scripts start only in the frame after it was made, so its own push shows one
        // frame later.
        Frame();
        Near(rocket.velocity + shot.transform.up * 4, shot.velocity);
    }

    [Fact]
    public void AShotThatTouchesSomethingDestroysItAndItself()
    {
        GameObject target = Asteroid.Alive[0].gameObject;
        // Straight above the rocket, which starts at the centre facing up.
        target.transform.position = new Vector3(0, 2);
        Frame(KeyCode.Space);
        Play(30);
        Assert.DoesNotContain(target, scene);
        Assert.Empty(Find<Projectile>());
    }

    [Fact]
    public void AShotThatHitsNothingIsGoneAfterFiveSeconds()
    {
        ClearAsteroids();
        Frame(KeyCode.Space);
        Object.Destroy(Find<Rocket>().Single().gameObject);
        // Five seconds is 250 frames of 0.02; the firing frame plus 245 falls short of that and
        // the next 10 pass it.
        Play(245);
        Assert.Single(Find<Projectile>());
        Play(10);
        Assert.Empty(Find<Projectile>());
    }

    [Fact]
    public void EachAsteroidStartsWithARandomPushAndIsCountedAlive()
    {
        Assert.Equal(Find<Asteroid>(), Asteroid.Alive);
        Assert.Equal(4, Asteroid.Alive.Select(asteroid => asteroid.GetComponent<Rigidbody2D>().velocity).Distinct().Count());
    }

    [Fact]
    public void ABrokenAsteroidLeavesOneToMaxDebrisSpawnPiecesAroundItMovingOnWithIt()
    {
        // Forty breaks, with maxDebrisSpawn 2: both counts are seen.
        List<int> counts = new List<int>();
        for (int round = 0; round < 10; round++)
        {
            Load(Program.BuildScene);
            Frame();
            foreach (Asteroid asteroid in Asteroid.Alive.ToArray())
            {
                Object.Destroy(asteroid.gameObject);
                Frame();
                // Pieces made in this frame's OnDestroy have not had Start yet, so removing Alive
                // leaves just them.
                Asteroid[] pieces = Find<Asteroid>().Except(Asteroid.Alive).ToArray();
                counts.Add(pieces.Length);
                Assert.All(pieces, piece => Assert.Equal(asteroid.GetComponent<Rigidbody2D>().velocity, piece.GetComponent<Rigidbody2D>().velocity));
                Assert.All(pieces, piece => Assert.Equal(0.6f, (piece.transform.position - asteroid.transform.position).magnitude, 4));
            }
        }
        Assert.Equal(new[] { 1, 2 }, counts.Distinct().Order());
    }

    [Fact]
    public void WhatLeavesOneEdgeComesBackAtTheOther()
    {
        Transform rocket = Find<Rocket>().Single().transform;
        rocket.position = new Vector3(7, -5.5f);
        Frame();
        // Size 5 on 800 by 600 gives a view 10 high and 40/3 wide, so y -5.5 wraps to 4.5 and x 7
        // to 7 - 40/3.
        Near(new Vector3(7 - 40 / 3f, 4.5f), rocket.position);
    }

    [Fact]
    public void TheRocketThatTouchesSomethingEndsTheGameAndOnlyThenEnterRestartsIt()
    {
        Rocket rocket = Find<Rocket>().Single();
        GameObject asteroid = Asteroid.Alive[0].gameObject;
        asteroid.transform.position = rocket.transform.position;
        // Neither Enter nor a touch from a layer in its mask ends the game.
        rocket.asteroidLayerMask.value = 2;
        asteroid.layer = 1;
        // Enter before the game has ended must leave the same rocket in play.
        Frame(KeyCode.Return);
        Assert.Same(rocket, Find<Rocket>().Single());
        // Layer 0 is outside mask value 2, which holds bit 1 only, so this touch counts.
        asteroid.layer = 0;
        Frame();
        Assert.DoesNotContain(rocket.gameObject, scene);
        Assert.True(Find<GameOver>().Single().GetComponent<SpriteRenderer>().enabled);
        Restart();
    }

    [Fact]
    public void OnceNoAsteroidIsAliveTheWinShowsAndEnterRestarts()
    {
        ClearAsteroids();
        SpriteRenderer won = Find<AsteroidsGameWon>().Single().GetComponent<SpriteRenderer>();
        Assert.False(won.enabled);
        Frame();
        Assert.True(won.enabled);
        Restart();
    }

    // Enter builds scene 0 again, with its sprites hidden.
    private static void Restart()
    {
        // The reload happens at the end of this frame; the next one starts the new scripts so
        // Alive is refilled.
        Frame(KeyCode.Return);
        Frame();
        Assert.Equal(4, Asteroid.Alive.Count);
        Assert.DoesNotContain(Find<SpriteRenderer>(), sprite => sprite.enabled);
    }

    private static void Play(int frames, params KeyCode[] keys)
    {
        for (int frame = 0; frame < frames; frame++)
        {
            Frame(keys);
        }
    }

    // Destroy every asteroid, then the pieces they leave.
    private static void ClearAsteroids()
    {
        // Each round of destruction leaves debris, so the loop repeats until no asteroid remains.
        while (Find<Asteroid>().Any())
        {
            foreach (Asteroid asteroid in Find<Asteroid>())
            {
                Object.Destroy(asteroid.gameObject);
            }
            Frame();
        }
    }

    /// <summary>
    /// Allows float rounding of 1e-4 in the distance between the two points.
    /// </summary>
    private static void Near(Vector3 expected, Vector3 actual) => Assert.InRange((expected - actual).magnitude, 0, 1e-4f);
}
