using UnityEngine;

/// <summary>
/// On contact both this object and the other one are destroyed, whatever the other object is.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class Projectile : MonoBehaviour
{
    // Largest lifetime in seconds.
    private const float MaxLifetime = 5.0f;

    // Cached reference to the attached Rigidbody2D.
    private Rigidbody2D physicsBody;

    // Time in seconds since this projectile spawned.
    private float lifetime;

    // Called when the object initially activates.
    private void Start()
    {
        // Get the object's physics body.
        physicsBody = GetComponent<Rigidbody2D>();
    }

    // Called when the projectile collides with another object.
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Destroy the asteroid.
        Destroy(collision.gameObject);

        // The projectile is destroyed also since it hit something.
        Destroy(gameObject);
    }

    // Called every frame.
    private void Update()
    {
        // Track lifetime and destroy this object when it expires.
        lifetime += Time.deltaTime;
        // Lifetime sums frame times, so a projectile that hits nothing is removed on the first
        // frame past 5 seconds.
        if (lifetime > MaxLifetime)
        {
            Destroy(gameObject);
        }
    }
}
