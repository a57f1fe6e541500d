/*
 * Drives the menu, shop, pause, game over and exit screens, and keeps progress in PlayerPrefs.
 * Awake picks a random background and seeds any missing preference keys before Start reads them to
 * show the star total and the lock overlays. Buttons pass a name string to UIbutton, which toggles
 * panels, sets Time.timeScale, spends stars on skins and calls the ad manager when one exists.
 * Update opens the exit popup while escape is held and refreshes the star text every frame.
 */
using UnityEngine;
using UnityEngine.UI;                                       

public class UIhandler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only while empty or holding a destroyed object, so the first live instance
    /// registers.
    /// </summary>
    public static UIhandler UiHandlerComponents;               //making static instance

    public GameObject pasuePopup;
    public GameObject MainMenu;
    public GameObject GamePlay;
    public GameObject shop;
    public GameObject uperBar;
    public GameObject GameoverPopup;
    public GameObject exitpop;

    public Text totalStartext;

    /// <summary>
    /// Bgselection and cameraBg are parallel by index, and Awake shows one entry from each.
    /// </summary>
    [Header("Shop")]

    public GameObject[] Bgselection;                         //Array for different backgrounds
    public GameObject[] cameraBg;                            //Array for different camera backgrounds
    /// <summary>
    /// price[i] is the star cost of the skin whose lock overlay is the first child of lockbtn[i];
    /// UIbutton reads entries 0 and 1.
    /// </summary>
    public int[] price;
    public GameObject[] lockbtn;

    /// <summary>
    /// Chosen once in Awake; the int overload of Random.Range excludes its upper bound, so the
    /// value is a valid Bgselection index.
    /// </summary>
    private int Bgindex;                                  //perfom random bg display
    private int totalstar;


    void Awake()
    {
        if (!UiHandlerComponents)
        {
            UiHandlerComponents = this;
        }
        // With four backgrounds this gives 0 to 3; an empty Bgselection gives 0 and the next line
        // throws.
        Bgindex = Random.Range(0, Bgselection.Length);
        Bgselection[Bgindex].SetActive(true);

        // Only indices 0 to 3 get a camera background; a higher index shows its background with no
        // camera match.
        if (Bgindex == 0)
        {
            cameraBg[0].SetActive(true);
        }
        if (Bgindex == 1)
        {
            cameraBg[1].SetActive(true);
        }
        if (Bgindex == 2)
        {
            cameraBg[2].SetActive(true);
        }
        if (Bgindex == 3)
        {
            cameraBg[3].SetActive(true);
        }



        // Seeding defaults on first run gives later GetInt reads and increments known starting
        // values; santa starts at 1, the skin selected without any price check.
        if (!PlayerPrefs.HasKey("Stars"))
        {
            PlayerPrefs.SetInt("Stars", 0);
        }

        if (!PlayerPrefs.HasKey("score"))
        {
            PlayerPrefs.SetInt("score", 0);
        }
        if (!PlayerPrefs.HasKey("lock"))
        {
            PlayerPrefs.SetInt("lock", 0);
        }
        if (!PlayerPrefs.HasKey("santa"))
        {
            PlayerPrefs.SetInt("santa", 1);
        }

        // Counts restarts between ad calls; see the restart case.
        if (!PlayerPrefs.HasKey("gameoverAds"))
        {
            PlayerPrefs.SetInt("gameoverAds", 0);
        }


    }



    void Start()
    {
        // The ad manager is optional, and Unity's null check skips the banner when there is no
        // instance.
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowBanner();
        }
        totalStartext.text = "" + PlayerPrefs.GetInt("Stars");    //To show totalstar in main menu

        LockButtons();                                    //for purchase Buttons
    }
    int counter;
    void LockButtons()
    {

        // counter is each button's 1-based position, so overlay i shows while lock is below i + 1.
        // With lock 1, button 0 (counter 1) is unlocked and button 1 (counter 2) stays locked.
        counter = 1;
        foreach (var item in lockbtn)
        {
            if (PlayerPrefs.GetInt("lock") < counter)
            {
                item.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                item.transform.GetChild(0).gameObject.SetActive(false);

            }
            counter++;
        }
    }




    void Update()
    {
        // GetButton is true on every frame the button is held and needs a virtual button named
        // escape in the Input Manager.
        if (Input.GetButton("escape"))             // on exit popup        
        {
            exitpop.SetActive(true);
            Time.timeScale = 0;
        }
        // Rereading every frame picks up star changes made by purchases or other scripts.
        TotalStarUpdate();

    }
    public void TotalStarUpdate()           //for main menu
    {
        totalStartext.text = "" + PlayerPrefs.GetInt("Stars");


        if (Input.GetKeyDown("space"))           //setting the totalstar for checking 
        {
            // Each press of space adds 500 to the saved stars, and the text shows the new total on
            // the next frame.
            PlayerPrefs.SetInt("Stars", PlayerPrefs.GetInt("Stars") + 500);
        }
    }




    /// <summary>
    /// Any name without a matching case does nothing.
    /// </summary>
    public void UIbutton(string btnName)
    {

        switch (btnName)
        {
            case "santa1":
                PlayerPrefs.SetInt("santa", 1);
                break;
            case "santa2":
                // The paid skins unlock in order, as LockButtons reads "lock": skin 2 at lock 0
                // sets 1, skin 3 at lock 1 sets 2.
                if (PlayerPrefs.GetInt("lock") == 0 && price[0] <= PlayerPrefs.GetInt("Stars"))  //checking for first skin's purchase
                {
                    // Example: with Stars 700 and price[0] 500, lock becomes 1 and Stars 200. The
                    // first overlay is hidden at once rather than waiting for LockButtons.
                    PlayerPrefs.SetInt("lock", 1);
                    PlayerPrefs.SetInt("Stars", PlayerPrefs.GetInt("Stars") - price[0]);
                    lockbtn[0].transform.GetChild(0).gameObject.SetActive(false);

                }
                PlayerPrefs.SetInt("santa", 2);

                break;

            case "santa3":
                // Needs the first paid skin already bought, because lock must be exactly 1.
                if (PlayerPrefs.GetInt("lock") == 1 && price[1] <= PlayerPrefs.GetInt("Stars"))   //checking for second skin's purchase
                {
                    PlayerPrefs.SetInt("lock", 2);
                    PlayerPrefs.SetInt("Stars", PlayerPrefs.GetInt("Stars") - price[1]);
                    lockbtn[1].transform.GetChild(0).gameObject.SetActive(false);

                }
                PlayerPrefs.SetInt("santa", 3);
                break;


            case "play":
                {
                    GamePlay.SetActive(true);
                    uperBar.SetActive(true);
                    MainMenu.SetActive(false);
                    if (AdsManager.Instance)
                    {
                        AdsManager.Instance.HideBanner();
                    }
                    break;
                }
            case "shop":
                {
                    shop.SetActive(true);
                    MainMenu.SetActive(false);
                    break;
                }
            case "resume":
                {
                    Time.timeScale = 1;
                    pasuePopup.SetActive(false);
                    uperBar.SetActive(true);
                    break;
                }
            case "pause":
                {
                    // A time scale of 0 halts physics and deltaTime-driven movement until resume
                    // sets it back to 1.
                    Time.timeScale = 0;
                    pasuePopup.SetActive(true);
                    uperBar.SetActive(false);
                    break;
                }

            case "restart":
                {
                    //check to show the ads
                    PlayerPrefs.SetInt("gameoverAds", PlayerPrefs.GetInt("gameoverAds") + 1);

                    // The counter is saved, so it survives the scene reload below, and OnGameFail
                    // runs on every second restart. Counts of 1 then 2 trigger the call and reset
                    // the counter to 0.
                    if (PlayerPrefs.GetInt("gameoverAds") == 2)
                    {
                        if (AdsManager.Instance)
                        {
                            AdsManager.Instance.OnGameFail();
                        }
                        PlayerPrefs.SetInt("gameoverAds", 0);
                    }

                    Application.LoadLevel("Gameplay");
                    // Time.timeScale is global and survives the reload, so it must be restored
                    // here after pause or game over set it to 0.
                    Time.timeScale = 1;

                    break;
                }
            case "gameover":
                {
                    Time.timeScale = 0;
                    GameoverPopup.SetActive(true);
                    uperBar.SetActive(false);

                    break;
                }


            case "back":
                {
                    MainMenu.SetActive(true);
                    shop.SetActive(false);

                    break;
                }
            case "yes":
                {
                    // Application.Quit is ignored when running in the editor.
                    Application.Quit();
                    break;
                }
            case "no":
                {
                    // Closing the exit prompt resumes time unless the pause or game over popup
                    // is still shown behind it.
                    exitpop.SetActive(false);
                    if (!pasuePopup.activeSelf && !GameoverPopup.activeSelf)
                    {
                        Time.timeScale = 1;
                    }
                    break;
                }
            case "rate":
                {
                    // Builds the store page address from the app's own identifier.
                    Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
                    break;
                }
            case "more":
                {
                    Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID&hl=en");
                    break;
                }
            case "policy":
                {
                    Application.OpenURL("https://policy.example/");
                    break;
                }




        }



    }

}
