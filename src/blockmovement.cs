/*
 * Slides a block sideways every frame until it collides, then ends the run when needed. The
 * direction comes from PlayerController.Instance.blockPositionIndex: 0 moves the block toward
 * negative x and 1 toward positive x. Entering a trigger tagged collider knocks the player off and
 * shows game over. Landing on Ground also shows game over, but only once at least two blocks have
 * been counted. The first instance becomes the static reference that jumpanim uses to stop a block
 * when the player hits the ground.
 */
using UnityEngine;

public class blockmovement : MonoBehaviour {

    private enum blockmove
    {
        leftblock,
        rightblock,
        blockstop
    };

    /// <summary>
    /// Set in Start by the first instance while empty.
    /// </summary>
    public static blockmovement blockmovementCompnent;         //making itself compoent from static type

    blockmove blockmovePos;
    [HideInInspector]
    public jumpanim CharacterComponent;                       //for player component 
    public string collisionWith;

    public ParticleSystem blockcollisionPartical;
    public float speed = 1.7f;
    /// <summary>
    /// True while the block slides. Each trigger hit and collision clears it, and nothing here sets
    /// it back to true.
    /// </summary>
    [HideInInspector]
    public  bool stop = true;

    /// <summary>
    /// Makes the fall push and tilt happen only on the first collider trigger.
    /// </summary>
    bool fallrotation = true;

	// Use this for initialization
	void Start () {

        if (!blockmovementCompnent)
        {
            blockmovementCompnent = this;
        }

        if (GameObject.FindGameObjectWithTag("Player"))
        {
            CharacterComponent = GameObject.FindGameObjectWithTag("Player").GetComponent<jumpanim>();
        }
        
	}
	
	// Update is called once per frame
	void Update () {

        // The direction is reread every frame while sliding, so a change to blockPositionIndex
        // reverses the block. Any other index keeps the last value, which starts as leftblock, the
        // enum's zero value.
        if (stop)
        {
            if (PlayerController.Instance.blockPositionIndex == 0)
            {
                blockmovePos = blockmove.rightblock;
            }
            if (PlayerController.Instance.blockPositionIndex == 1)
            {
                blockmovePos = blockmove.leftblock;
            }
        }
        if (!stop)
        {
            blockmovePos = blockmove.blockstop;
        }

        // rightblock moves toward negative x and leftblock toward positive x; Translate works in
        // the block's local space.
        switch (blockmovePos)        //condition for changing direction and rotation for blocks
        {
            case blockmove.rightblock:
                transform.Translate(Vector2.left* speed * Time.deltaTime);
                break;
            case blockmove.leftblock:
                transform.Translate(Vector2.right * speed * Time.deltaTime);
                break;
            case blockmove.blockstop:
                // A zero translation leaves the block to physics alone.
                transform.Translate(Vector2.zero * speed * Time.deltaTime);
                break;
        }
    }
    void OnTriggerEnter2D(Collider2D obj)
    {
        if (obj.gameObject.tag == "collider")
        {
            if (fallrotation)
            {
                // A lower mass makes the same impulse give a bigger velocity change: 0.33 over
                // 0.05 is 6.6 units per second upward.
                CharacterComponent.GetComponent<Rigidbody2D>().mass = 0.05f;
                CharacterComponent.rigidbody1.AddForce(Vector2.up * 0.33f, ForceMode2D.Impulse);
                if (PlayerController.Instance.blockPositionIndex == 1)
                {
                    CharacterComponent.rigidbody1.AddForce(Vector2.right * 0.1f, ForceMode2D.Impulse);
                    // LerpAngle clamps t to 1, so after the first second of play the tilt is the
                    // full -75 degrees.
                    float angle = Mathf.LerpAngle(0, -75, Time.time);
                    PlayerController.Instance.player[PlayerController.Instance.playerIndex].transform.eulerAngles = new Vector3(0, 0, angle);
                }

                if (PlayerController.Instance.blockPositionIndex == 0)
                {
                    CharacterComponent.rigidbody1.AddForce(Vector2.left * 0.1f, ForceMode2D.Impulse);
                    float angle = Mathf.LerpAngle(0, 75, Time.time);
                    PlayerController.Instance.player[PlayerController.Instance.playerIndex].transform.eulerAngles = new Vector3(0, 0, angle);
                }
                fallrotation = false;
            }
            blockcollisionPartical.Play();
            // Freeing the player's constraints lets it rotate and fall, while gravity scale 2
            // pulls the block down too.
            CharacterComponent.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            GetComponent<Rigidbody2D>().gravityScale = 2f;
            PlayerController.Instance.Gameover.SetActive(true);
            PlayerController.Instance.pausebtn.SetActive(false);
            // Disabling jumpanim stops jump input and its background toggling.
            CharacterComponent.enabled = false;
            stop = false;

        }
    }

    /// <summary>
    /// Every collision sets gravity scale 2 and stops the sliding. Game over follows only on
    /// Ground, and only when blockCounter is at least 2.
    /// </summary>
    void OnCollisionEnter2D(Collision2D obj)
    {
        GetComponent<Rigidbody2D>().gravityScale = 2f;
        if (PlayerController.Instance.blockCounter >= 2 && obj.gameObject.tag == "Ground")
        {
            GetComponent<Rigidbody2D>().gravityScale = 2f;
            PlayerController.Instance.Gameover.SetActive(true);
            PlayerController.Instance.pausebtn.SetActive(false);
            CharacterComponent.enabled = false;
            stop = false;
        }
        // Clearing stop on every contact leaves a block that lands on the stack where physics puts
        // it.
        stop = false;
    }
}
