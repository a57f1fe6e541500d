/*
 * Keeps the first live instance in a static field and plays one of its two assigned AudioSources
 * per call; a destroyed earlier one tests false, so a new scene's instance takes over.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static SoundController soundcontroller;            //making static instance

    public AudioSource jumpUpSound;
    public AudioSource jumpDownSound;

    void Awake()
    {
        if (!soundcontroller)
        {
            soundcontroller = this;
        }
    }

    public void JumpUp()
    {
        jumpUpSound.Play();
    }

    public void JumpDown()
    {
        jumpDownSound.Play();
    }
}
