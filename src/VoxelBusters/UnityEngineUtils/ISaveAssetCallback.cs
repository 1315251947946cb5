/*
 * Hook interface that provides OnBeforeSave for work that must happen before an asset is saved.
 */
using UnityEngine;

namespace VoxelBusters.UnityEngineUtils
{
	public interface ISaveAssetCallback
	{
		void OnBeforeSave ();
	}
}
