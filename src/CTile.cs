/*
 * Grid tile that stores its integer coordinates, renames its GameObject after them and draws its
 * collider box as a gizmo, white normally and red when selected. The collision callbacks only log.
 */
using UnityEngine;

[System.Serializable]
public class CTile : MonoBehaviour
{
    // inspector property ----------------------
    public BoxCollider m_BoxCollider;
    public ETILE_FLAG m_Flag;

    // private ---------------------------------
    private int m_X;
    private int m_Z;

    //-------------------------------------------------
    // Common methods
    //-------------------------------------------------
    //! Property
    public int x
    {
        get { return m_X; }
    }

    public int z
    {
        get { return m_Z; }
    }
    
    public void SetIndex(int X, int Z)
    {
        m_X = X;
        m_Z = Z;
        // The name puts the row first: SetIndex(3, 7) names the object "[7][3]".
        name = string.Format("[{0}][{1}]", Z.ToString(), X.ToString());
    }

    //-------------------------------------------------
    // Behaviour methods
    //-------------------------------------------------
    void Awake() {
        // Falls back to the attached collider when none is assigned; if that collider is not a
        // BoxCollider, the as cast gives null.
        if (m_BoxCollider == null)
            m_BoxCollider = GetComponent<Collider>() as BoxCollider;
    }
    void OnDrawGizmos() {
        Gizmos.color = Color.white;
        Gizmos.DrawWireCube(transform.localPosition, m_BoxCollider.size);
    }
    void OnDrawGizmosSelected() {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.localPosition, m_BoxCollider.size);
    }
    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("CollisionEnter");
    }

    void OnCollisionExit(Collision collisionInfo)
    {
        Debug.Log("CollisionExit");
    }
    void OnCollisionStay(Collision collisionInfo)
    {
        Debug.Log("CollisionStay");
    }
}
