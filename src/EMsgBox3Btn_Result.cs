/// <summary>
/// Four values numbered 0 to 3; NONE is zero and the default.
/// </summary>
public enum EMsgBox3Btn_Result
{
	NONE,
	LEFT,
	CENTER,
	RIGHT
}
