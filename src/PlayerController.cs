using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the run: the chosen skin, the stacked blocks and the gameplay UI; launches each block,
/// sides alternating, while no block is moving and game over is not showing.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;                  //making static instance

    public GameObject[] player;                               //the three skins, inactive in the scene
    public GameObject Gameover;
    public GameObject pausebtn;
    public GameObject tutorial;
    public GameObject Highscoretext;
    public GameObject cameraObj;
    public Text Blocktext;

    [Header("Blocks")]
    public GameObject block;                                  //inactive template copied for each block
    public float blockHeight;                                 //one step up per stacked block

    [HideInInspector]
    public int playerIndex;
    [HideInInspector]
    public int blockPositionIndex;                            //0: from the right moving left, 1: from the left moving right
    [HideInInspector]
    public int blockCounter;
    [HideInInspector]
    public List<GameObject> stackBlocks = new List<GameObject>();

    GameObject movingBlock;

    void Awake()
    {
        if (!Instance)
        {
            Instance = this;
        }
        // "santa" holds the chosen skin number, 1 to 3.
        playerIndex = PlayerPrefs.GetInt("santa") - 1;
        player[playerIndex].SetActive(true);
    }

    void Update()
    {
        if (Gameover.activeSelf || (movingBlock && movingBlock.GetComponent<blockmovement>().stop))
        {
            return;
        }
        if (movingBlock)
        {
            blockPositionIndex = 1 - blockPositionIndex;
        }
        Vector3 start = block.transform.position;
        movingBlock = Instantiate(block);
        movingBlock.transform.position = new Vector3(blockPositionIndex == 0 ? start.x : -start.x, start.y + blockHeight * stackBlocks.Count, start.z);
        movingBlock.SetActive(true);
    }
}
