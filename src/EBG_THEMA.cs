/// <summary>
/// Four background themes, valued 0 to 3 in declared order.
/// </summary>
public enum EBG_THEMA
{
	ANIMAL,
	CROP,
	HOUSE,
	TREE
}
