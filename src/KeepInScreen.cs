using UnityEngine;

/// <summary>
/// This wraps the object across the view edges and assumes the camera sits at the origin. With
/// halfWidth 8, x = 9 becomes Repeat(17, 16) - 8 = -7.
/// </summary>
public class KeepInScreen : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Orthographic size is half the height by definition.
        float halfHeight = Camera.main.orthographicSize;

        // Width to match the screen ratio to height.
        float halfWidth = Camera.main.orthographicSize * ((float)Screen.width / Screen.height);

        // To calculate where the screen bounds are, get the centered position and
        // offset by the screen size in each direction. Use Repeat to get the modulus.
        transform.position = new Vector3(Mathf.Repeat(transform.position.x + halfWidth, halfWidth * 2), 
            Mathf.Repeat(transform.position.y + halfHeight, halfHeight * 2), 
            transform.position.z) - new Vector3(halfWidth, halfHeight);
    }
}
