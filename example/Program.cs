// The example host, doing what Unity and the scene do: it builds scene 0 and plays a frame a line typed.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public static class Program
{
    // Build scene 0, then play a frame with the keys each line names, and print what the screen shows.
    public static void Main()
    {
        // Load keeps BuildScene, so a scene load asked for later builds this same scene again.
        Engine.Load(BuildScene);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // An empty line plays a frame with no key; a word that names no KeyCode makes
            // Enum.Parse throw.
            Engine.Frame(line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Enum.Parse<KeyCode>).ToArray());
            Transform rocket = Engine.Find<Rocket>().FirstOrDefault()?.transform;
            // Repeat shows the turn within 0 to 360, so a rotation of -30 prints as 330.
            string screen = rocket == null ? "rocket gone" : $"rocket at {rocket.position.x:0.00} {rocket.position.y:0.00} facing {Mathf.Repeat(rocket.rotation, 360):0}";
            screen += $", asteroids {Asteroid.Alive.Count}, shots {Engine.Find<Projectile>().Count()}";
            foreach (SpriteRenderer shown in Engine.Find<SpriteRenderer>().Where(sprite => sprite.enabled))
            {
                // Only the two end sprites have a SpriteRenderer, so an enabled one without
                // GameOver is the won sprite.
                screen += shown.GetComponent<GameOver>() != null ? ", GAME OVER" : ", YOU WON";
            }
            Console.WriteLine(screen);
        }
    }

    // Scene 0, in code.
    public static void BuildScene()
    {
        // The shot and the small asteroid, prefabs kept out of the running scene.
        Projectile shot = Body<Projectile>(0.1f);
        Asteroid small = Body<Asteroid>(0.3f);
        small.debrisPrefabs = new GameObject[0];
        // The prefabs joined the scene when built; clearing leaves them out of play, so only their
        // copies start and update.
        Engine.scene.Clear();

        // The main camera.
        new GameObject().AddComponent<Camera>().orthographicSize = 5;

        // The two end sprites, hidden until the game ends.
        GameObject lost = new GameObject(), won = new GameObject();
        lost.AddComponent<SpriteRenderer>().enabled = false;
        won.AddComponent<SpriteRenderer>().enabled = false;
        won.AddComponent<AsteroidsGameWon>();

        // The rocket at the centre, calling GameOver when it is destroyed.
        Rocket rocket = Body<Rocket>(0.3f);
        rocket.projectilePrefab = shot.gameObject;
        rocket.onDestroyed = new UnityEvent();
        rocket.onDestroyed.AddListener(lost.AddComponent<GameOver>().OnPlayerDied);

        // Four large asteroids away from it, each breaking into small ones.
        for (int i = 0; i < 4; i++)
        {
            Asteroid large = Body<Asteroid>(0.6f);
            large.transform.position = new Vector3(i < 2 ? -4 : 4, i % 2 == 0 ? -3 : 3);
            large.debrisPrefabs = new[] { small.gameObject };
        }
    }

    // A new object with a body, a circle of the given radius, KeepInScreen and the script T.
    private static T Body<T>(float radius) where T : MonoBehaviour, new()
    {
        GameObject body = new GameObject();
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<CircleCollider2D>().radius = radius;
        body.AddComponent<KeepInScreen>();
        return body.AddComponent<T>();
    }
}
