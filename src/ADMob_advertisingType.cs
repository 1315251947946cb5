/// <summary>
/// Kinds of ad; CADWindow shows and hides banner_middle through Global.AdMob.
/// </summary>
public enum ADMob_advertisingType
{
	banner_top,
	banner_middle,
	interstitial,
	video
}
