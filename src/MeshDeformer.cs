using UnityEngine;

/// <summary>
/// A mesh that SphereDeformer dents: its vertices are pushed away from each contact point.
/// </summary>
public class MeshDeformer : MonoBehaviour
{
    private Mesh mesh;

    void Awake()
    {
        mesh = GetComponent<MeshFilter>().mesh;
    }

    /// <summary>
    /// Moves each vertex away from the point, in the object's local space, by
    /// force / (1 + distance squared) per second.
    /// </summary>
    public void AddDeformingForce(Vector3 point, float force)
    {
        point = transform.InverseTransformPoint(point);
        Vector3[] vertices = mesh.vertices;
        for (int i = 0; i < vertices.Length; i++)
        {
            Vector3 away = vertices[i] - point;
            vertices[i] += away.normalized * (force / (1f + away.sqrMagnitude) * Time.deltaTime);
        }
        mesh.vertices = vertices;
        mesh.RecalculateNormals();
    }
}
