/// <summary>
/// Where a finished ad was watched from, for analytics.
/// </summary>
public enum FInish_AD_SourceType
{
	Dam_Freevideowatch
}
