using UnityEngine;

/// <summary>
/// Still until MountainMove is called, then moves down at its speed for the rest of the run.
/// </summary>
public class Mountians : MonoBehaviour
{
    public float speed;

    bool moving;

    public void MountainMove()
    {
        moving = true;
    }

    void Update()
    {
        if (moving)
        {
            transform.Translate(Vector2.down * speed * Time.deltaTime);
        }
    }
}
