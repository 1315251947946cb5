/*
 * Authorization states numbered 0 to 3, running from not yet determined to authorized.
 */
namespace VoxelBusters.NativePlugins
{
	public enum eABAuthorizationStatus
	{
		NOT_DETERMINED		= 0,
		
		RESTRICTED			= 1,
		
		DENIED				= 2,
		
		AUTHORIZED			= 3
	}
}
