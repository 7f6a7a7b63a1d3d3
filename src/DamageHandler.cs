using UnityEngine;

/// <summary>
/// The player's health.
/// </summary>
public class DamageHandler : MonoBehaviour
{
    public float Health = 100f;
    public float CurrentHealth = 100f;

    public void FncRevive()
    {
        CurrentHealth = Health;
    }
}
