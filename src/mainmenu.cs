/*
 * Runs the main menu: panel switching, the sound toggle and level unlocks saved in PlayerPrefs.
 * Start unlocks levels from the saved count, shows only the main panel and applies the saved sound
 * state. Escape goes back through backbtn. LevelSelection keeps the chosen level in the static
 * CurrentLevel, which outlives the scene change, then loads the gameplay scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class mainmenu : MonoBehaviour
{
    public Sprite soundon, soundoff;
    public Button soundbtn;
    public GameObject main, exit, levelselectionp, loadingp;
    public GameObject[] levels;
    public static int CurrentLevel;
    // Use this for initialization
    void Start()
    {
        if (!(PlayerPrefs.HasKey("LevelCompletedPP")))
            PlayerPrefs.SetInt("LevelCompletedPP", 1);

        // Assumes levels holds at least ten buttons. With LevelCompletedPP at 3, buttons 0 to 2
        // are enabled and the rest locked; the default of 1 leaves only the first open.
        for (int i = 0; i < 10; i++)
        {
            if (i < PlayerPrefs.GetInt("LevelCompletedPP"))
            {
                levels[i].GetComponent<Button>().interactable = true;
            }
            else
            {
                levels[i].GetComponent<Button>().interactable = false;
            }
        }
        main.SetActive(true);
        exit.SetActive(false);
        loadingp.SetActive(false);
        levelselectionp.SetActive(false);

        // A first run starts with sound on, as in GameManager.Awake.
        if (!PlayerPrefs.HasKey("Sound"))
            PlayerPrefs.SetInt("Sound", 1);
        if (PlayerPrefs.GetInt("Sound") == 0)
            AudioListener.pause = true;
        else
            AudioListener.pause = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            backbtn();
        }
    }

    public void soundftn()
    {
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            PlayerPrefs.SetInt("Sound", 1);
            AudioListener.pause = false;
            soundbtn.image.sprite = soundon;
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
            AudioListener.pause = true;
            soundbtn.image.sprite = soundoff;
        }
    }
    public void ShowExitPrompt()
    {
        main.SetActive(false);
        exit.SetActive(true);
    }
    public void QuitGame()
    {
        Application.Quit();
    }
    public void ratebtn()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
    }
    public void CancelExit()
    {
        main.SetActive(true);
        exit.SetActive(false);
    }
    public void backbtn()
    {
        // Checks run in this order, so level selection returns to main, main opens the exit
        // prompt, and the exit prompt returns to main; with none of these three panels active,
        // nothing happens.
        if (levelselectionp.activeSelf == true)
        {
            main.SetActive(true);
            levelselectionp.SetActive(false);
        }
        else if (main.activeSelf == true)
        {
            exit.SetActive(true);
            main.SetActive(false);
        }
        else if (exit.activeSelf == true)
        {
            main.SetActive(true);
            exit.SetActive(false);
        }
    }

    public void startftn()
    {
        main.SetActive(false);
        levelselectionp.SetActive(true);
    }

    public void LevelSelection(int level)
    {
        // Set before LoadScene so the gameplay scene can read it.
        CurrentLevel = level;
        loadingp.SetActive(true);
        levelselectionp.SetActive(false);
        SceneManager.LoadScene("gameplay");
    }

}
