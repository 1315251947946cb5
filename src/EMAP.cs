/// <summary>
/// Three values numbered 0 to 2, with None as zero and the default.
/// </summary>
public enum EMAP
{
	None,
	login,
	play
}
