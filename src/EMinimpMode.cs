/// <summary>
/// Four values numbered 0 to 3; Short is zero and the default.
/// </summary>
public enum EMinimpMode
{
	Short,
	FullCurMap,
	FullWorldMap,
	SimpleCurMap
}
