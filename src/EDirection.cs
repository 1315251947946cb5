/// <summary>
/// Six values numbered 0 to 5; Left is explicitly 0, so it is the default.
/// </summary>
public enum EDirection
{
	Left = 0,
	Right,
	Up,
	Down,
	All,
	None
}
