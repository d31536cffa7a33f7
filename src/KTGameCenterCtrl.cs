using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#if UNITY_ANDROID
#else
using UnityEngine.SocialPlatforms;
#endif
public class KTGameCenterCtrl : MonoBehaviour {

    void Start() {

    }

    IEnumerator GCAuthenticate() {

        yield return new WaitForSeconds(1.0f);
        while (!KTGameCenter.SharedCenter().IsGameCenterAuthenticated()) {

            KTGameCenter.SharedCenter().Authenticate();

            if (KTGameCenter.SharedCenter().currentStatus == KTGameCenter.GCStatus.INACTIVE) {
                break;
            }

            yield return null;
        }
    }

    void OnEnable() {

    }

    void OnDisable() {

    }

    IEnumerator RegisterForGameCenter() {

        yield return new WaitForSeconds(0.5f);
        KTGameCenter.SharedCenter().GCUserAuthenticated += GCAuthentication;
        KTGameCenter.SharedCenter().GCScoreSubmitted += ScoreSubmitted;
        KTGameCenter.SharedCenter().GCAchievementSubmitted += AchievementSubmitted;
        KTGameCenter.SharedCenter().GCAchievementsReset += AchivementsReset;
        KTGameCenter.SharedCenter().GCMyScoreFetched += MyScoreFetched;

    }

    void GCAuthentication(string status) {
        Debug.LogError("delegate call back status= " + status);
        Debug.LogError("Before alias= " + KTGameCenter.SharedCenter().PlayerAlias + " name= " + KTGameCenter.SharedCenter().PlayerName + " id= " + KTGameCenter.SharedCenter().PlayerId);
        StartCoroutine(CheckAttributes());
    }

    void ScoreSubmitted(string leaderboardId, string error) {

        Debug.LogError("score submitted with id " + leaderboardId + " and error= " + error);

    }

    void AchievementSubmitted(string achId, string error) {
        Debug.LogError("achievement submitted with id " + achId + " and error= " + error);
    }

    void AchivementsReset(string error) {
        Debug.LogError("Achievment reset with error= " + error);
    }

    void MyScoreFetched(string leaderboardId, int score, string error) {
        Debug.LogError("My score for leaderboardId= " + leaderboardId + " is " + score + " with error= " + error);
    }

    IEnumerator CheckAttributes() {

        yield return new WaitForSeconds(1.0f);
        Debug.LogError(" alias= " + KTGameCenter.SharedCenter().PlayerAlias + " name= " + KTGameCenter.SharedCenter().PlayerName + " id= " + KTGameCenter.SharedCenter().PlayerId);

    }
}
