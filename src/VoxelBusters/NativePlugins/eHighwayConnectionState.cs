/*
 * Connection lifecycle states, numbered from zero: initialised, connected, then disconnected.
 */
namespace VoxelBusters.NativePlugins 
{
	public enum eHighwayConnectionState
	{
		INITIALISED,

		CONNECTED,

		DISCONNECTED
	}
}
