/*
 * Runs one timed round: Awake picks the time limit and ring target for the current level, resets
 * the shared static state, applies the saved sound setting and shows only that level's objects.
 * Each frame, Update counts the timer down, shows the remaining rings and time, and checks for
 * time running out or zero rings left. Either outcome freezes the game with timeScale 0 and shows
 * the game-over or level-up panel. Public button handlers switch panels, load scenes, toggle sound
 * and vibration, and record unlocked levels in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
 

public class GameManager : MonoBehaviour {
public GameObject[] Levelsitems;
/// <summary>
/// Static, so it outlives scene loads; Awake resets it to false on every start.
/// </summary>
public static bool isgameover = false;
public GameObject PauseP, GameOverP, GamePlayP,LevelupP;
/// <summary>
/// A static flag that any script can raise to pulse the timer; Update clears it on the frame it is
/// seen.
/// </summary>
public static bool isanim;
public Text Timer, rings;bool islevelup;
/// <summary>
/// Seconds left in the round. Other scripts can read and change it because it is static.
/// </summary>
public static float TimeLimit;
public static int ringcount;
public float speed;
public AudioClip pumped;
public Button soundbtn,vibbtn;
public Sprite soundon,soundoff,vibon,viboff;
 public static bool isvibrate;
 bool ispad,isgad,islad;  
void Awake () {


    isanim = false;
    // Only levels 1 to 10 set values here. Any other level keeps the TimeLimit and ringcount left
    // over from the last scene.
    if (mainmenu.CurrentLevel == 1) {
        TimeLimit = 60;
        ringcount = 4;
    }
    if (mainmenu.CurrentLevel == 2) {
        TimeLimit = 50;
        ringcount = 5;
    }
    if (mainmenu.CurrentLevel == 3){
        TimeLimit = 50;
        ringcount = 6;}
    if (mainmenu.CurrentLevel == 4){
        TimeLimit = 40;
        ringcount = 7;}
    if (mainmenu.CurrentLevel == 5){
        TimeLimit = 40;
        ringcount = 7;}

    if (mainmenu.CurrentLevel == 6){
        TimeLimit = 35;
        ringcount = 8;}
    if (mainmenu.CurrentLevel == 7){
        TimeLimit = 30;
        ringcount = 8;}

    if (mainmenu.CurrentLevel == 8){
        TimeLimit = 25;
        ringcount = 9;}

    if (mainmenu.CurrentLevel == 9){
        TimeLimit = 20;
        ringcount = 9;
    }
    if (mainmenu.CurrentLevel == 10){
        TimeLimit = 15;
        ringcount = 10;
    }

        isgameover = false;
        Time.timeScale = 1f;
         
         // A missing "Sound" key defaults to on (1). A value of 0 means muted, applied through
         // AudioListener.pause.
         if (!PlayerPrefs.HasKey("Sound"))
         {
             PlayerPrefs.SetInt("Sound", 1);
         }
         if (PlayerPrefs.GetInt("Sound") == 0)
         {
             AudioListener.pause = true;
         }
         else
         {
             AudioListener.pause = false;
         }
        LevelupP.SetActive(false);  
        GamePlayP.SetActive(true);
        PauseP.SetActive(false);
        GameOverP.SetActive(false);
     
        for (int i = 0; i < Levelsitems.Length; i++)
        {
            // Levels are 1-based and the array is 0-based, so level 3 shows Levelsitems[2] and
            // hides every other entry.
            if (i == mainmenu.CurrentLevel - 1)
            {
                Levelsitems[mainmenu.CurrentLevel-1].SetActive(true);
            }
            else
                Levelsitems[i].SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
        rings.text = ringcount.ToString(); 

     
            // Ends the round once the time has run out.
            if (TimeLimit <= 0f && !isgameover)
            {
                isgameover = true;
            }
        

            // ringcount counts down to the target, so reaching zero means every ring is placed.
            if (ringcount == 0)
            {
                islevelup = true;
            }
            else if (islevelup)
            {
                // A ring left its peg during the delay, so the level is not complete.
                islevelup = false;
                CancelInvoke("levelupF");
            }

         
            if (TimeLimit >= 0)
        {
           Timer.text = TimeLimit.ToString();
           
        }
        // This overrides the text from the step above. For example, at 9.5 the text becomes "09.5"
        // and the grow animation starts.
        if (TimeLimit < 10f && TimeLimit >= 0)
        {
            Timer.text = "0" + TimeLimit.ToString();

            Timer.GetComponent<Animator>().SetBool("isgrow", true);
        }
            // Time.deltaTime is 0 while timeScale is 0, so the countdown stops when the pause,
            // game-over or level-up panel is open.
            TimeLimit = TimeLimit - speed * Time.deltaTime;

            if (isgameover)
            {
                Invoke("GameOverF",0.1f);

                

            }
        if (isanim)
        {
            isanim = false;
            Timer.GetComponent<Animator>().SetBool("isgrow",true);
            Invoke("stopanimation",0.3f);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            backbtn();
        }
        if (islevelup)
        {
            // The 2-second delay gives a ring time to leave its peg. The branch above cancels this
            // call if one does.
            Invoke("levelupF", 2f);
        }
	}

    void stopanimation()
    {
        Timer.GetComponent<Animator>().SetBool("isgrow", false);
    }

    /// <summary>
    /// Panels are checked in order, so Escape (the Android back key) pauses during play, resumes
    /// from pause and goes to the menu from game over.
    /// </summary>
    void backbtn()
    {
        if (GamePlayP.activeSelf)
        {
            Pausebtn();
        }
        else if (PauseP.activeSelf)
        {
            Resumebtn();
        }
        else if (GameOverP.activeSelf)
        {
            Menutbtn();
        }
    }
    public void Pausebtn()
    {
        if (ispad == true)
        {
            PlayerPrefs.SetInt("CallAd" , 1);
            ispad = false;
        }
        Time.timeScale = 0f;
        GamePlayP.SetActive(false);
        PauseP.SetActive(true);
        GameOverP.SetActive(false);
    }
    public void GameOverF()
    {
        if (isgad == true)
        {
            PlayerPrefs.SetInt("CallAd", 1);
           isgad = false;
        }
        Time.timeScale = 0f;
        GamePlayP.SetActive(false);
        PauseP.SetActive(false);
        GameOverP.SetActive(true);

    }

    public void levelupF()
    {
        if (islad == true)
        {
            PlayerPrefs.SetInt("CallAd", 1);
            islad = false;
        }
        // "LevelCompletedPP" holds the highest unlocked level and is only ever raised. With a
        // stored 3, clearing level 3 stores 4, while clearing level 2 leaves 3.
        if (PlayerPrefs.GetInt("LevelCompletedPP") <= mainmenu.CurrentLevel && mainmenu.CurrentLevel != 11)
        {
            PlayerPrefs.SetInt("LevelCompletedPP", mainmenu.CurrentLevel + 1);
        }

        Time.timeScale = 0f;
        islevelup = false;
        GamePlayP.SetActive(false);
        PauseP.SetActive(false);
        LevelupP.SetActive(true);
    }

    public void exitbtn()
    {
        Application.Quit();
    }
    public void Resumebtn()
    {
        Time.timeScale = 1f;
        GamePlayP.SetActive(true);
        PauseP.SetActive(false);
        GameOverP.SetActive(false);

    }

    public void Restartbtn()
    {
        Time.timeScale = 1f;
            GameOverP.SetActive(false);
            // The scene reloads and Awake sets the level's values again, because CurrentLevel is
            // unchanged.
            SceneManager.LoadScene("gameplay");
        Time.timeScale = 1f;
    }
    public void Nextbtn()
    {
        Time.timeScale = 1f;
        GameOverP.SetActive(false);
        // Levels below 10 advance; from 10 this returns to the main menu.
        if (mainmenu.CurrentLevel < 10)
        {
            mainmenu.CurrentLevel++;
            SceneManager.LoadScene("gameplay");

        }
        else
        { 
            SceneManager.LoadScene("MainMenu");
        }
    }
    /// <summary>
    /// The new state is saved to PlayerPrefs and shown on the button, so Awake restores it next
    /// time.
    /// </summary>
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
    /// <summary>
    /// Only the static flag and the icon change. Nothing is written to PlayerPrefs, so this setting
    /// is not saved the way sound is.
    /// </summary>
    public void vibrateftn()
     {
         if (isvibrate)
         {
             isvibrate = false;
            vibbtn.image.sprite = viboff;
         }
         else
         {
             isvibrate = true;
            vibbtn.image.sprite = vibon;
        }
     }
    public void Menutbtn()
    {
        Time.timeScale = 1f;
        GamePlayP.SetActive(false);
        PauseP.SetActive(false);
        GameOverP.SetActive(false);
        SceneManager.LoadScene("MainMenu");

    }
    public void pumpsound()
    {
        // The clip plays at the manager's own position, not where the ring is.
        AudioSource.PlayClipAtPoint(pumped,transform.position);
    }
}
