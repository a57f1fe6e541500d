using UnityEngine;

/// <summary>
/// Moves the background down while enabled; jumpanim enables it while the player is in the air.
/// </summary>
public class ScrollingBackground : MonoBehaviour
{
    public static ScrollingBackground backgroundInstance;

    public float scrollSpeed;

    void Awake()
    {
        if (!backgroundInstance)
        {
            backgroundInstance = this;
        }
    }

    void Update()
    {
        transform.Translate(Vector2.down * scrollSpeed * Time.deltaTime);
    }
}
