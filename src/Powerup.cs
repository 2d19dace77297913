/*
 * A collectible bubble that takes a random powerup type in Start and shows the matching material.
 * When a trigger hit comes from an object with a PlayerPowerupController, the bubble hands that
 * controller its type, the shared duration and a type-specific amount. It then reports to the
 * spawner that created it, which destroys it and schedules a replacement.
 */
using UnityEngine;

public class Powerup : MonoBehaviour
{
    private PowerupSpawner _spawner;
    /// <summary>
    /// All three types share this duration; the value passed after it on collection is the
    /// multiplier or amount for the type.
    /// </summary>
    [SerializeField] private float powerupDuration = 5f; // Duration for each powerup effect
    [SerializeField] private float bounceMultiplier = 3f;
    [SerializeField] private float speedMultiplier = 2f; // Speed boost multiplier
    [SerializeField] private float healthBoostAmount = 20f; // Health boost amount

    public enum PowerupType { Speed, Health, Bounce }
    [SerializeField] private PowerupType powerupType;

    [Header("Debug Options")]
    [SerializeField] private bool debugMode = false;
    /// <summary>
    /// Replaces the random pick only while debugMode is on.
    /// </summary>
    [SerializeField] private PowerupType debugPowerupType;

    [SerializeField] private Material bubbleMaterial; // Reference to material with BubbleShaderGraph
    private MeshRenderer _bubbleRenderer; // To store the renderer component
    /// <summary>
    /// Indexed by type, with 0 for Speed, 1 for Health and 2 for Bounce, so it needs at least three
    /// entries.
    /// </summary>
    [SerializeField] private Material[] _materials;

    // Assign random powerup type and set the bubble's material
    void Start()
    {
        if (debugMode)
        {
            powerupType = debugPowerupType;
        }
        else
        {
            // The int Random.Range excludes its upper bound, so with three enum values the pick is
            // 0, 1 or 2, each type equally likely.
            powerupType = (PowerupType)Random.Range(0, System.Enum.GetValues(typeof(PowerupType)).Length);
        }

        // The material is swapped right after the type is fixed, so the bubble shows its type from
        // its first frame.
        _bubbleRenderer = GetComponent<MeshRenderer>();
        SetMaterialBasedOnType();
    }

    void SetMaterialBasedOnType()
    {
        switch (powerupType)
        {
            case PowerupType.Speed:
                _bubbleRenderer.material = _materials[0];
                break;
            case PowerupType.Health:
                _bubbleRenderer.material = _materials[1];
                break;
            case PowerupType.Bounce:
                _bubbleRenderer.material = _materials[2];
                break;
        }
    }

    // Set color based on the powerup type
    void SetColorBasedOnType()
    {
        switch (powerupType)
        {
            case PowerupType.Speed:
                SetColor(new Color(1f, 1f, 0f, 0.5f));
                break;
            case PowerupType.Health:
                SetColor(new Color(0f, 1f, 0f, 0.5f));
                break;
            case PowerupType.Bounce:
                SetColor(new Color(0f, 0f, 1f, 0.5f));
                break;
        }
    }

    // Method to set the color on the assigned material
    void SetColor(Color color)
    {
        if (bubbleMaterial != null)
        {
            bubbleMaterial.SetColor("_BaseColor", color);
        }
    }

    // Handle collection
    public void SetSpawner(PowerupSpawner spawner)
    {
        // PowerupSpawner calls this right after it creates the powerup; with no spawner set,
        // nothing here removes the powerup when it is collected.
        _spawner = spawner;
    }

    private void OnTriggerEnter(Collider other)
    {
        var player = other.GetComponent<PlayerPowerupController>();
        // Colliders without a PlayerPowerupController on that same object are ignored.
        if (player != null)
        {
            switch (powerupType)
            {
                case PowerupType.Speed:
                    player.ActivatePowerup(PowerupType.Speed, powerupDuration, speedMultiplier);
                    break;
                case PowerupType.Health:
                    player.ActivatePowerup(PowerupType.Health, powerupDuration, healthBoostAmount);
                    break;
                case PowerupType.Bounce:
                    player.ActivatePowerup(PowerupType.Bounce, powerupDuration, bounceMultiplier);
                    break;
            }

            // The spawner destroys this object, so nothing should follow this call.
            _spawner?.OnPowerupCollected(this);
        }
    }
}
