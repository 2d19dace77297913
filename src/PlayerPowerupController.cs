using System.Collections;
using UnityEngine;

/// <summary>
/// The player's boosts. Speed and Bounce set their multiplier for the boost's duration, Health
/// adds to health; activatePowerup is true while a boost lasts, and a new boost restarts the wait.
/// </summary>
public class PlayerPowerupController : MonoBehaviour
{
    public bool activatePowerup;
    public float health = 100f;
    public float speedMultiplier = 1f;
    public float bounceMultiplier = 1f;
    private Coroutine _boost;

    public void ActivatePowerup(Powerup.PowerupType type, float duration, float amount)
    {
        switch (type)
        {
            case Powerup.PowerupType.Speed:
                speedMultiplier = amount;
                break;
            case Powerup.PowerupType.Health:
                health += amount;
                break;
            case Powerup.PowerupType.Bounce:
                bounceMultiplier = amount;
                break;
        }

        if (_boost != null)
        {
            StopCoroutine(_boost);
        }
        _boost = StartCoroutine(EndPowerup(duration));
    }

    private IEnumerator EndPowerup(float duration)
    {
        activatePowerup = true;
        yield return new WaitForSeconds(duration);
        activatePowerup = false;
        speedMultiplier = 1f;
        bounceMultiplier = 1f;
    }
}
