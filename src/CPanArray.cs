/*
 * Wraps a serializable panel array; the indexer reads and replaces panels by position, unchecked.
 */
using UnityEngine;


[System.Serializable]
public class CPanArray
{
    public CPanObject[] pan;
    public CPanObject this[int key]
    {
        get
        {
            return pan[key];
        }
        set
        {
            pan[key] = value;
        }
    }
}
