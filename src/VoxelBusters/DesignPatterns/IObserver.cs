/*
 * Observer contract whose implementers receive a property key together with an ArrayList of data.
 */
using System;
using System.Collections;

namespace VoxelBusters.DesignPatterns
{
	public interface IObserver
	{
		void OnPropertyChange(string _key, ArrayList _data);
	}
}
