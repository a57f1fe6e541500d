using UnityEngine;

/// <summary>
/// Disabled in the scene; once enabled it keeps the camera at its starting height offset above the
/// player.
/// </summary>
public class Camerafollow : MonoBehaviour
{
    Transform player;
    float offset;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        offset = transform.position.y - player.position.y;
    }

    void Update()
    {
        transform.position = new Vector3(transform.position.x, player.position.y + offset, transform.position.z);
    }
}
