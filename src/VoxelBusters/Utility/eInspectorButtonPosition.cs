/*
 * Placement of an inspector button, either at the top or at the bottom.
 */
namespace VoxelBusters.Utility
{
	public enum eInspectorButtonPosition
	{
		TOP,
		BOTTOM
	}
}
