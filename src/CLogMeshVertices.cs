/*
 * Debug helper that logs the assigned mesh's vertex positions, triangle indices and UVs from the
 * component's context menu, each section switched by its bool and wrapped in BEGIN and END lines.
 */
using UnityEngine;

public class CLogMeshVertices : MonoBehaviour
{
    public MeshFilter MF = null;

    public bool Vertices = true;
    public bool Triangles = false;
    public bool UV = false;

    // Use this for initialization
    void Awake()
    {
    }

    [ContextMenu("Log Vertices")]
    void PrintMeshVertices()
    {
        if (MF == null)
        {
            return;
        }

        if (Vertices)
        {
            Debug.Log("BEGIN \t- vertices");
            // Reading MeshFilter.mesh gives the filter its own mesh instance if it still shares
            // one.
            foreach (Vector3 vertice in MF.mesh.vertices)
            {
                Debug.Log(vertice);
            }
            Debug.Log("END\t \t- vertices");
        }

        if (Triangles)
        {
            Debug.Log("BEGIN \t- triangles");
            // Indices come as a flat list, three per triangle.
            foreach (int triangle in MF.mesh.triangles)
            {
                Debug.Log(triangle);
            }
            Debug.Log("END\t \t- triangles");
        }
        
        if (UV)
        {
            Debug.Log("BEGIN \t- UV");
            foreach (Vector2 uv in MF.mesh.uv)
            {
                Debug.Log(uv);
            }
            Debug.Log("END\t \t- UV");
        }

    }
}
