/// <summary>
/// Two values, CurMap as 0 and default, and WorldMap as 1.
/// </summary>
public enum EMAP_WIN_STATE
{
	CurMap,
	WorldMap
}
