/// <summary>
/// Layer names: InputArea is the touch area, Pan the tiles.
/// </summary>
public enum ELayerName
{
	InputArea,
	Pan
}
