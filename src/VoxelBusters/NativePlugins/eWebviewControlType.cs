/*
 * Controls a web view shows: none, a close button, or a full toolbar.
 */
namespace VoxelBusters.NativePlugins
{
	public enum eWebviewControlType
	{
		NO_CONTROLS,
		CLOSE_BUTTON,
		TOOLBAR
	}
}
