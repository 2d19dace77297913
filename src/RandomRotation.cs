using UnityEngine;

public class RandomRotation : MonoBehaviour
{
    [SerializeField] private float minRotationSpeed = 10f;
    [SerializeField] private float maxRotationSpeed = 50f;
    [SerializeField] private Vector3 rotationAxis = Vector3.up;
    private float currentRotationSpeed;
    // Start is called before the first frame update
    void Start()
    {
        // Float Random.Range includes both ends. The speed, in degrees per second, is picked once
        // per object.
        currentRotationSpeed = Random.Range(minRotationSpeed, maxRotationSpeed);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(rotationAxis, currentRotationSpeed * Time.deltaTime);
    }
}
