/*
 * Picks a random point on the horizontal XZ plane within m_Radius of this object's position,
 * keeping its height.
 */
using UnityEngine;

public class CArea : MonoBehaviour
{
    public int m_Id;
    public float m_Radius;

    public Vector3 GetRandomPos()
    {
        Vector2 Offset = m_Radius * Random.insideUnitCircle;

        Vector3 StartPos = transform.position;
        StartPos.x += Offset.x;
        StartPos.z += Offset.y;

        return StartPos;
    }
}
