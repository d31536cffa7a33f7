// Sign-in stand-in for the KTGameCenter iOS plugin, written from this game's calls: nobody is signed
// in to Game Center; authenticating reports not authenticated, scores sent are received and logged,
// and each answer comes at the next frame as the plugin's callbacks do.
using System;
using System.Collections.Generic;
using UnityEngine;

public class KTGameCenter
{
    public enum GCStatus { INACTIVE, AUTHENTICATING, AUTHENTICATED }

    public delegate void GCUserAuthenticatedHandler(string status);
    public delegate void GCScoreSubmittedHandler(string leaderboardId, string error);
    public delegate void GCAchievementSubmittedHandler(string achievementId, string error);
    public delegate void GCAchievementsResetHandler(string error);
    public delegate void GCMyScoreFetchedHandler(string leaderboardId, int score, string error);

    public event GCUserAuthenticatedHandler GCUserAuthenticated;
    public event GCScoreSubmittedHandler GCScoreSubmitted;
    public event GCAchievementSubmittedHandler GCAchievementSubmitted;
    public event GCAchievementsResetHandler GCAchievementsReset;
    public event GCMyScoreFetchedHandler GCMyScoreFetched;

    const string NotAuthenticated = "The local player is not authenticated";

    static KTGameCenter sharedCenter;
    readonly List<Action> pending = new List<Action>();

    public static KTGameCenter SharedCenter()
    {
        if (sharedCenter == null)
        {
            sharedCenter = new KTGameCenter();
            EngineLoop.BeforeUpdate += sharedCenter.RunPending;
            EngineLoop.Resetting += sharedCenter.Forget;
        }
        return sharedCenter;
    }

    KTGameCenter()
    {
        currentStatus = GCStatus.INACTIVE;
        PlayerAlias = string.Empty;
        PlayerName = string.Empty;
        PlayerId = string.Empty;
    }

    public GCStatus currentStatus { get; private set; }
    public string PlayerAlias { get; private set; }
    public string PlayerName { get; private set; }
    public string PlayerId { get; private set; }

    public bool IsGameCenterAuthenticated()
    {
        return false;
    }

    public void Authenticate()
    {
        currentStatus = GCStatus.INACTIVE;
        pending.Add(() => { if (GCUserAuthenticated != null) GCUserAuthenticated("false"); });
    }

    public void SubmitScore(int score, string leaderboardId)
    {
        Debug.Log("[gamecenter] score " + score + " for " + leaderboardId + " received, not sent: not signed in");
        pending.Add(() => { if (GCScoreSubmitted != null) GCScoreSubmitted(leaderboardId, NotAuthenticated); });
    }

    public void FetchMyScore(string leaderboardId)
    {
        pending.Add(() => { if (GCMyScoreFetched != null) GCMyScoreFetched(leaderboardId, 0, NotAuthenticated); });
    }

    public void ShowLeaderboard(string leaderboardId)
    {
        Debug.Log("[gamecenter] leaderboard not shown: not signed in");
    }

    public void ResetAchievements()
    {
        pending.Add(() => { if (GCAchievementsReset != null) GCAchievementsReset(NotAuthenticated); });
    }

    // A new start of the player has no center yet: none of this one's handlers or answers.
    void Forget()
    {
        EngineLoop.BeforeUpdate -= RunPending;
        EngineLoop.Resetting -= Forget;
        sharedCenter = null;
    }

    void RunPending()
    {
        if (pending.Count == 0) return;
        Action[] now = pending.ToArray();
        pending.Clear();
        foreach (Action call in now) call();
    }
}
