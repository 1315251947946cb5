/*
 * Holds one settable global identifier plus settable per-platform identifiers stored as
 * PlatformValue entries.
 */
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins
{
	public interface IIdentifierContainer 
	{		
		string GlobalID {
			get;
			set;
		}
		
		PlatformValue[] PlatformIDs {
			get;
			set;
		}
	}
}
