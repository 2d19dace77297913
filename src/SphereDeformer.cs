/*
 * On every physics step of contact with an object that has a MeshDeformer, pushes that mesh inward
 * at each contact point with deformationForce.
 */
using UnityEngine;

public class SphereDeformer : MonoBehaviour
{
    public float deformationForce = 10f; // Strength of deformation
    MeshDeformer targetMesh;

    private void OnCollisionStay(Collision collision)
    {
        targetMesh = collision.gameObject.GetComponent<MeshDeformer>();
        if (targetMesh != null)
        {
            // Get collision points and apply deformation

            foreach (var contact in collision.contacts)
            {
                targetMesh.AddDeformingForce(contact.point, deformationForce);
            }
        }
    }
}
