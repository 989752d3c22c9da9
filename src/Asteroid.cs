using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Start and OnDestroy read the body without a null check, so the Rigidbody2D must be present.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class Asteroid : MonoBehaviour
{
    // Track the list of all asteroids that are alive.
    public static List<Asteroid> Alive = new List<Asteroid>();

    // Set in the prefab: debris objects to spawn when this asteroid is destroyed.
    public GameObject[] debrisPrefabs;

    // Maximum number of debris items to spawn when destroyed.
    public int maxDebrisSpawn = 2;

    // Cached reference to the attached Rigidbody2D.
    private Rigidbody2D physicsBody;

    // Called when the object first activates.
    private void Start()
    {
        // Get the object's physics body to apply the force.
        physicsBody = GetComponent<Rigidbody2D>();

        // Apply a random force of between 10 and 40 in a random direction.
        physicsBody.AddForce(Random.insideUnitCircle * Random.Range(10, 40));

        // Track this new asteroid in the list of asteroids.
        Alive.Add(this);
    }

    // Called when the object is destroyed.
    private void OnDestroy()
    {
        // Remove the asteroid from the list.
        Alive.Remove(this);

        // Exit early if no debris object is assigned.
        if (debrisPrefabs.Length == 0 || maxDebrisSpawn <= 0)
        {
            // The asteroid is removed from Alive before this check, so the list stays accurate
            // even for asteroids that leave no debris.
            return;
        }

        // Determine how many debris to spawn.
        int spawn = Random.Range(1, maxDebrisSpawn + 1);
        // Random.Range with int arguments excludes the maximum, hence the + 1. With maxDebrisSpawn
        // 2 this spawns 1 or 2 pieces, never zero. Each piece picks its prefab independently, so
        // the same prefab may repeat.
        for (int i = 0; i < spawn; i++)
        {
            // Pick a random index.
            int index = Random.Range(0, debrisPrefabs.Length);

            // Spawn in the debris under the parent object.
            GameObject newDebris = Object.Instantiate(debrisPrefabs[index], transform.parent);

            // Get the new debris physics body.
            Rigidbody2D newDebrisBody = newDebris.GetComponent<Rigidbody2D>();

            // Apply a random rotation to spin the debris.
            newDebrisBody.rotation = Random.Range(0, 360);

            // Match the asteroid velocity.
            newDebrisBody.velocity = physicsBody.velocity;

            // Apply forces so that each debris item pushes forward a different direction.
            newDebrisBody.AddForce(Random.insideUnitCircle.normalized * Random.Range(10, 20));

            // Spawn the debris in random locations around the asteroid.
            newDebris.transform.position = transform.position + (Vector3)Random.insideUnitCircle.normalized * 0.6f;
        }
    }
}
