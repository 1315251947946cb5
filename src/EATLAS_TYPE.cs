/// <summary>
/// Two atlas kinds, SPRITE and TEXTURE, valued 0 and 1.
/// </summary>
public enum EATLAS_TYPE
{
	SPRITE,
	TEXTURE
}
