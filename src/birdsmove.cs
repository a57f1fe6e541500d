using UnityEngine;

/// <summary>
/// Slides the object right from its start point, wrapping back after distance; with scrollSpeed 2
/// and distance 10, at 6 s the offset is 12 mod 10 = 2.
/// </summary>
public class birdsmove : MonoBehaviour {
    public float scrollSpeed;
    public float distance;
    Vector3 startPosition;

	// Use this for initialization
	void Start () {
        startPosition = transform.position;
    }
	
	// Update is called once per frame
	void Update () {
        float newPosition = Mathf.Repeat(Time.time * scrollSpeed, distance);
        transform.position = startPosition + Vector3.right * newPosition;
	}
}
