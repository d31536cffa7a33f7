/// <summary>
/// The Game Center leaderboards of the three modes: scores go to KTGameCenter, whose answers
/// KTGameCenterCtrl receives.
/// </summary>
public class Leaderboard
{
    public static Leaderboard instance = new Leaderboard();

    public string endless_bestkill = "endless_bestkill";
    public string endless_hilevel = "endless_hilevel";
    public string warfog_bestkill = "warfog_bestkill";
    public string warfog_hilevel = "warfog_hilevel";
    public string warfog_survival = "warfog_survival";
    public string hiarea_bestkill = "hiarea_bestkill";
    public string hiarea_hilevel = "hiarea_hilevel";

    public void reportScore(int score, string leaderboardId)
    {
        KTGameCenter.SharedCenter().SubmitScore(score, leaderboardId);
    }

    public void showLeaderboard()
    {
        KTGameCenter.SharedCenter().ShowLeaderboard(null);
    }
}
