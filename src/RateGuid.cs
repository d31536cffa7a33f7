/// <summary>
/// The rate-us prompt: while it is up, the death screen waits.
/// </summary>
public static class RateGuid
{
    public static bool IsRateGuidShow;
}
