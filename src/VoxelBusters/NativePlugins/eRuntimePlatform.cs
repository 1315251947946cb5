/*
 * Serializable platform IDs, where UNKNOWN is -1 so the known platforms start at zero.
 */
using System;

namespace VoxelBusters.NativePlugins
{
	[Serializable]
	public enum eRuntimePlatform 
	{
		UNKNOWN		= -1,
		
		IOS			=	0,
		
		ANDROID		= 	1,

		AMAZON		=	2
	}
}
