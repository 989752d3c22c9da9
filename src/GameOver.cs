using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// OnPlayerDied uses the renderer cached in Start, so it must not be called before Start has run.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class GameOver : MonoBehaviour
{
    // Cached reference to the attached SpriteRenderer.
    private SpriteRenderer spriteRenderer;

    // Flag to signal when the game is ready to restart.
    private bool waitForKey = false;

    // Called externally when the player is destroyed.
    public void OnPlayerDied()
    {
        // Turn on the sprite via the renderer.
        spriteRenderer.enabled = true;

        // Indicate we are ready to restart the game.
        waitForKey = true;
    }
    
    // Start is called before the first frame update
    void Start()
    {
        // Get the sprite renderer to turn it on later.
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Exit early if we are not ready to restart.
        if (!waitForKey)
        {
            // Only OnPlayerDied sets waitForKey, so Enter does nothing until the player has died.
            return;
        }

        // Check if the Enter key is pressed, in which case we restart the game.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            SceneManager.LoadScene(0);
        }
    }
}
