/*
 * Handles the player's jumps, landings and pickups. A tap while grounded applies an upward impulse
 * and plays the jump sound, and any collision counts as a landing that allows the next tap.
 * Passing through a Block trigger scores the block and may save a new best. At six blocks it
 * starts the camera follow and the mountain movement. Touching the Ground trigger ends the run,
 * and isfalling switches the scrolling background on or off every frame.
 */
using UnityEngine;

public class jumpanim : MonoBehaviour {

    public static jumpanim jumpanimComponent;

    Animator anim;
    [HideInInspector]
    public Mountians mountainsComponents;      // For Mountians Component
    [HideInInspector]
    public Rigidbody2D rigidbody1;
    [HideInInspector]
    public BoxCollider2D playerBoxcollider;
    [HideInInspector]
    public bool isfalling;

    [HideInInspector]
    public jumpanim CharacterComponent;
   /// <summary>
   /// Blocks picked up by this component; it is compared with the saved best before being
   /// incremented.
   /// </summary>
   [HideInInspector]
    public int blockcounter;
    public ParticleSystem deadpartical;
    public ParticleSystem pickitempartical;
    [HideInInspector]
    public bool scorecheck = true; 

	// Use this for initialization
	void Start () {
        if (!jumpanimComponent)
        {
            jumpanimComponent = this;
        }

        // Needs objects tagged Player and DownObjects in the scene, because a null result from the
        // tag search makes GetComponent throw.
        CharacterComponent = GameObject.FindGameObjectWithTag("Player").GetComponent<jumpanim>();
        mountainsComponents = GameObject.FindGameObjectWithTag("DownObjects").GetComponent<Mountians>();
        anim = GetComponent<Animator>();
        rigidbody1 = GetComponent<Rigidbody2D>();
        playerBoxcollider = GetComponent<BoxCollider2D>();
	}
	
	// Update is called once per frame
	void Update () {

       
        // isfalling blocks a second jump until OnCollisionEnter2D clears it on landing.
        if (Input.GetMouseButtonDown(0) && !isfalling)
        {
            PlayerController.Instance.tutorial.SetActive(false);
            rigidbody1.AddForce(Vector2.up * 50f, ForceMode2D.Impulse);
            SoundController.soundcontroller.JumpUp();
            isfalling= true;
        }

        // The background scrolls only while the player is airborne.
        if (isfalling)
        {
            ScrollingBackground.backgroundInstance.enabled = true;
        }
        else
        {
            ScrollingBackground.backgroundInstance.enabled = false;
        }

    }

    void OnCollisionEnter2D(Collision2D obj)
    {
        // Any collision, whether with a block or the ground, counts as a landing.
        SoundController.soundcontroller.JumpDown();
        isfalling = false;
      
    }

    void OnTriggerEnter2D(Collider2D obj)       //for enabling block movement on certain condition
    {
       
        if (obj.gameObject.tag == "Block")
        {
            PlayerController.Instance.blockCounter++;
            PlayerController.Instance.Blocktext.text = "" + PlayerController.Instance.blockCounter;
            // Disabling the block's capsule collider keeps the same block from being scored twice.
            obj.gameObject.GetComponent<CapsuleCollider2D>().enabled = false;
            pickitempartical.Play();
            // Compares the saved best with this component's count, taken before it is incremented
            // below, then saves the shared counter, which is already incremented. Example: with
            // best 3, blockcounter 3 and shared counter 4, it saves 4.
            if(PlayerPrefs.GetInt("score")<=blockcounter)
            {
                if (PlayerController.Instance.Highscoretext)
                {
                    PlayerController.Instance.Highscoretext.SetActive(true);
                    // Destroying the popup after one second makes the check above fail from then
                    // on, so it shows at most once per scene.
                    Destroy(PlayerController.Instance.Highscoretext, 1f);
                }
                PlayerPrefs.SetInt("score", PlayerController.Instance.blockCounter);
            }
            

            // The equality check runs the camera and mountain start once, on the sixth block.
            if (PlayerController.Instance.blockCounter == 6)
            {
                PlayerController.Instance.cameraObj.GetComponent<Camerafollow>().enabled = true;
                mountainsComponents.MountainMove();
            }
            PlayerController.Instance.stackBlocks.Add(obj.gameObject);
            blockcounter++;
        }

        if (obj.gameObject.tag == "Ground")   //for player falling on ground
        {
            deadpartical.Play();
            GetComponent<Rigidbody2D>().gravityScale = 2f;
            PlayerController.Instance.Gameover.SetActive(true);
            PlayerController.Instance.pausebtn.SetActive(false);
            // Stops the registered block from sliding.
            blockmovement.blockmovementCompnent.stop = false;
            CharacterComponent.enabled = false;
        }

    }
}
