/*
 * Drives the main menu by switching which of several panels is active: the HUD, the mode picker,
 * three level lists and a quit prompt. UI buttons call btnFunctions with a string key, while
 * Update reacts each frame to Escape, to level flags raised by GameManagerr and to the stored
 * sound setting. The "playsound" preference is 0 for sound on and 2 for sound off. Static flags
 * let other scripts read menu state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class menuscript : MonoBehaviour
{
    public GameObject hud;
    public GameObject modes;
    public GameObject mode1Levels;
    public GameObject mode2Levels;
    public GameObject mode3Levels;
    public int soundplay;
    public GameObject soundoffbutton;
    public GameObject soundonbutton;
    public AudioSource aud1;
    public GameObject esystem;
    public GameObject quitpanel;
    bool isquit;
    public static bool notquit;
    public static bool clearcar1;
    public static bool clearcar2;

    public Text text1;
    public Text text2;
    public static bool showbound;

    private void Start()
    {
        showbound = false;
        // Restores normal time so the timed Invoke calls below actually fire, even if a previous
        // scene left time scale at zero.
        Time.timeScale = 1;
        clearcar1 = true;
        clearcar2 = true;
        notquit = false;
        isquit = false;
        hud.SetActive(true);
        modes.SetActive(false);
        mode1Levels.SetActive(false);
        mode2Levels.SetActive(false);
        mode3Levels.SetActive(false);
        // GetInt returns 0 for a missing key, so a first run starts with sound on; Update reads
        // the preference directly rather than this field.
        soundplay = PlayerPrefs.GetInt("playsound");
        AdsManager.Instance.ShowBannerAtBottom();
    }

    void Update()
    {
        // GameManagerr.Next sets one of these flags so that the menu opens on that mode's level
        // list; each is cleared where its list is shown, so the list opens once. As on the level
        // screens reached from play, Escape there does not raise the quit prompt.
        if (GameManagerr.islevell == true)
        {
            Invoke("boundoff", 2.55f);
            mode1Levels.SetActive(true);
            GameManagerr.islevell = false;
            notquit = true;
        }
        if (GameManagerr.islevel2 == true)
        {
            Invoke("boundoff", 2.55f);
            mode2Levels.SetActive(true);
            GameManagerr.islevel2 = false;
            notquit = true;
        }
        if (GameManagerr.islevel3 == true)
        {
            Invoke("boundoff", 2.55f);
            mode3Levels.SetActive(true);
            GameManagerr.islevel3 = false;
            notquit = true;
        }
        // Escape opens the prompt only while it is closed and no deeper menu set notquit; while
        // the prompt is open, Escape dismisses it instead.
        if (Input.GetKeyDown(KeyCode.Escape) && isquit == false && notquit == false)
        {
            quit();
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && isquit == true)
        {
            no();
        }
        // Any stored value other than 0 or 2 leaves the audio and buttons as they are.
        if (PlayerPrefs.GetInt("playsound") == 2)
        {
            aud1.enabled = false;
            soundoffbutton.SetActive(true);
            soundonbutton.SetActive(false);
        }
        if (PlayerPrefs.GetInt("playsound") == 0)
        {
            aud1.enabled = true;
            soundonbutton.SetActive(true);
            soundoffbutton.SetActive(false);
        }

    }
    /// <summary>
    /// Setting isquit makes the next Escape press route to no() rather than reopening the prompt.
    /// </summary>
    public void quit()
    {
        quitpanel.SetActive(true);
        AdsManager.Instance.ShowStartApp();
        isquit = true;
        hud.SetActive(false);
    }
    public void yes()
    {
        Application.Quit();
    }
    /// <summary>
    /// Undoes quit(); boundryon runs 2.5 s later.
    /// </summary>
    public void no()
    {
        Invoke("boundryon", 2.5f);
        quitpanel.SetActive(false);
        isquit = false;
        hud.SetActive(true);
    }
    /// <summary>
    /// Keys that match no branch do nothing. Only "play" and "modesback" change notquit, so Escape
    /// stays disabled in every level list and in the mode picker.
    /// </summary>
    public void btnFunctions(string btn)
    {

        if (btn == "play")
        {
            notquit = true;
            hud.SetActive(false);
            modes.SetActive(true);
        }
        else if (btn == "mode1")
        {
            mode1Levels.SetActive(true);
            modes.SetActive(false);
        }
        else if (btn == "mode2")
        {
            mode2Levels.SetActive(true);
            modes.SetActive(false);
        }
        else if (btn == "mode3")
        {
            mode3Levels.SetActive(true);
            modes.SetActive(false);
        }
        if (btn == "mode1back")
        {
            mode1Levels.SetActive(false);
            modes.SetActive(true);

        }
        if (btn == "mode2back")
        {
            mode2Levels.SetActive(false);
            modes.SetActive(true);

        }
        if (btn == "mode3back")
        {
            mode3Levels.SetActive(false);
            modes.SetActive(true);

        }
        if (btn == "modesback")
        {
            notquit = false;
            Invoke("boundryon", 2.5f);
            modes.SetActive(false);
            hud.SetActive(true);
        }
        if (btn == "soundon")
        {
            PlayerPrefs.SetInt("playsound", 0);
        }
        else if (btn == "soundoff")
        {
            PlayerPrefs.SetInt("playsound", 2);
        }
    }
    /// <summary>
    /// Called by name through Invoke after a level list opens from Update.
    /// </summary>
    public void boundoff()
    {

    }
    public void boundryon()
    {

    }
    /// <summary>
    /// Shows text1 alone for 1.5 s; rapid repeat calls queue several hides, so an earlier one can
    /// hide it sooner.
    /// </summary>
    public void lockk1()
    {
        text2.gameObject.SetActive(false);
        text1.gameObject.SetActive(true);
        Invoke("textt1", 1.5f);
    }
    public void lockk2()
    {
        text1.gameObject.SetActive(false);
        text2.gameObject.SetActive(true);
        Invoke("textt2", 1.5f);
    }
    public void textt1()
    {
        text1.gameObject.SetActive(false);
    }
    public void textt2()
    {
        text2.gameObject.SetActive(false);
    }
    /// <summary>
    /// Opens a store page through the platform's URL handler.
    /// </summary>
    public void game1()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.extreme.truck.cargo.drive");
    }
    public void game2()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.truck.cargo.pk.driver");
    }
    /// <summary>
    /// Shares the game's title and store link through SocialNetworks.
    /// </summary>
    public void share()
    {
        SocialNetworks.ShareURL("Police Car Parking3D", "https://play.google.com/store/apps/details?id=com.examplegames.Police.Car.Parking3D");
    }
    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplegames.Police.Car.Parking3D");
    }
}
