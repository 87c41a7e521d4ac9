using UnityEngine;
using UnityEngine.UI;


using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
public class Leaderboard : MonoBehaviour {

		public string LeaderboardKey;
    public int AddToXp = 0;
    public static Leaderboard Instance;

    void Start () {

        // Assigned in Start rather than Awake, so Instance stays unset until this object's first
        // frame.
        Instance = this;
       //let's enable some debugging to see how it is working
    GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
    //Let's Activate the Google Play Games platform
    GooglePlayGames.PlayGamesPlatform.Activate();

    Social.localUser.Authenticate((bool success) => {
         if (success){
           //Sign In Success
           Debug.Log("Login Sucess");
         }
         else{
           //Sign In Failed
           Debug.Log("Login failed");}});
}

  public void LeaderBoardPost() {

    // The total is saved before sign-in, so it keeps accumulating even when sign-in or reporting
    // fails, and the next post reports the whole sum. Example: stored 120 plus AddToXp 30 reports
    // 150.
    PlayerPrefs.SetInt("XP", PlayerPrefs.GetInt("XP") + AddToXp);

    Social.localUser.Authenticate((bool success) => {
         if (success){
           //Sign In Success
           Social.ReportScore(PlayerPrefs.GetInt("XP"), LeaderboardKey, (bool success1) => {

             if (success1)
             {
               //Update Sucess
               Debug.Log("Update Score Success");
             }
             else
             {
               //Update Failed
               Debug.Log("Update Score Fail");
             }
           });
         }
         else{
           //Sign In Failed
           Debug.Log("Login failed");}});

}

  public void OnShowLeaderBoard()
    {

      ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(LeaderboardKey);
      Debug.Log("OnShowLeaderBoard Called");
    }

}
