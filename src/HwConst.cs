/// <summary>
/// Holds static string values used elsewhere as storage keys and a base analytics URL.
/// </summary>
public class HwConst {

    public static string usertime = "usertime";
    public static string lanuchkey = "applanuch";
    public static string BaseAnalyticsUrl = "http://api.gamebrain.io/v1/event";




}
