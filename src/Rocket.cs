using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Contact with any object whose layer bit is absent from asteroidLayerMask destroys the rocket;
/// layer 8, for example, is bit 1 &lt;&lt; 8 = 256. Destroy is deferred to the end of the frame, so
/// onDestroyed still fires afterward.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class Rocket : MonoBehaviour
{
    // Prefab to spawn when the user uses the weapon.
    public GameObject projectilePrefab;

    // Largest amount of force applied when pushing forward.
    public float forwardForce = 2.0f;

    // Rotational force applied when turning the rocket.
    public float rotationForce = 1.0f;

    // Force applied when firing a shot toward the asteroids.
    public float fireForce = 200.0f;

    // Event sent when this object has been destroyed.
    public UnityEvent onDestroyed;

    // Bitmask indicating which collision layers to ignore going forward.
    public LayerMask asteroidLayerMask;

    // Cached reference to the attached Rigidbody2D.
    private Rigidbody2D physicsBody;

    // Called when the object is initially activated.
    private void Start()
    {
        // Cache the physics body for later.
        physicsBody = GetComponent<Rigidbody2D>();
    }

    // Called once per frame.
    private void Update()
    {
        // When the spacebar is pressed, spawn and fire a projectile.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Spawn a projectile from the prefab.
            GameObject newProjectile = Object.Instantiate(projectilePrefab);

            // Position it relative to the rocket.
            newProjectile.transform.position = (Vector3)physicsBody.position + transform.up * 0.7f;
            newProjectile.transform.rotation = transform.rotation;

            // Get the new projectile body.
            Rigidbody2D projectileBody = newProjectile.GetComponent<Rigidbody2D>();

            // Initialize the movement of the projectile to match the rocket velocity.
            projectileBody.velocity = physicsBody.velocity;

            // Push the projectile forward away from the rocket by applying a force. This also accelerates it.
            projectileBody.AddForce(transform.up * fireForce);
        }
    }

    // Called periodically for physics updates.
    void FixedUpdate()
    {
        // Check input for movement keys on each axis.
        bool isMoveForward = Input.GetKey(KeyCode.UpArrow);
        // GetKey reports held keys on every step, so FixedUpdate can poll it. The one-frame
        // GetKeyDown for firing stays in Update, where it cannot be skipped.
        bool isLeft = Input.GetKey(KeyCode.LeftArrow);
        bool isRight = Input.GetKey(KeyCode.RightArrow);

        // Accelerate with force to move forward.
        if (isMoveForward)
        {
            // The default ForceMode2D.Force is applied once per physics step, so thrust does not
            // depend on frame rate.
            physicsBody.AddForce(transform.up * forwardForce);
        }

        // Turn by applying rotational force with or against the z axis.
        if (isLeft)
        {
            physicsBody.AddTorque(rotationForce);
        }
        // This is not an else: holding both arrows applies opposite torques that cancel.
        if (isRight)
        {
            physicsBody.AddTorque(-rotationForce);
        }
    }

    // Called when something collides with the rocket.
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Check if the other object is not in the layer mask.
        if (((1 << collision.gameObject.layer) & asteroidLayerMask) == 0)
        {
            // Destroy the rocket.
            Destroy(gameObject);

            // Call the rocket-destroyed event.
            onDestroyed.Invoke();
        }
    }
}
