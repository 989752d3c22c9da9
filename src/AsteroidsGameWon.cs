using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(SpriteRenderer))]
public class AsteroidsGameWon : MonoBehaviour
{
    // Cached reference to the attached SpriteRenderer.
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        // Get the sprite renderer to turn it on later.
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// This is polled every frame. Once Alive is empty the sprite shows and Enter reloads build
    /// index 0, the first scene in the build settings.
    /// </summary>
    void Update()
    {
        // Check if the player has won by looking to see if there are no asteroids anymore.
        if (Asteroid.Alive.Count > 0)
        {
            return;
        }

        // Turn on the sprite via the renderer.
        spriteRenderer.enabled = true;

        // Check if the Enter key is pressed, in which case we restart the game.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            SceneManager.LoadScene(0);
        }
    }
}
