/*
 * Maps a 2D Rect onto four corner points on the XZ plane, with rect y becoming world z and world y
 * left at zero.
 */
using UnityEngine;


public struct VRect
{
    public Vector3  LT;
    public Vector3  RT;
    public Vector3  LB;
    public Vector3  RB;

    public  float   SizeX
    {
        get { return RT.x - LT.x; }
    }

    public float    SizeY
    {
        // Depth along z, e.g. a Rect spanning y 2..5 gives LT.z 5 − LB.z 2 = 3.
        get { return LT.z - LB.z; }
    }


    public VRect(Rect rect)
    {
        // A struct constructor must assign every field, so all corners start at zero before their
        // x and z are filled.
        LT = RT = LB = RB = Vector3.zero;
        
        LT.x = LB.x = rect.xMin;
        LT.z = RT.z = rect.yMax;

        RT.x = RB.x = rect.xMax;
        LB.z = RB.z = rect.yMin;
    }


    public void     SetRect(Rect rect)
    {
        LT = RT = LB = RB = Vector3.zero;

        LT.x = LB.x = rect.xMin;
        LT.z = RT.z = rect.yMax;

        RT.x = RB.x = rect.xMax;
        LB.z = RB.z = rect.yMin;
    }
}
