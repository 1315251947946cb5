/// <summary>
/// Nine values numbered 0 to 8; lowercase none is zero and the default.
/// </summary>
public enum ELANGUAGE_TYPE
{
	none,
	kor,
	eng,
	ger,
	jpn,
	cht,
	chs,
	ita,
	fra
}
