/// <summary>
/// SwipeDetector input mode: Swipe reports release direction, Click the pressed tile.
/// </summary>
public enum EDETECTOR_MODE
{
	Swipe,
	Click
}
