/*
 * Refilling health also sets IsAlive on the same object's EnemyAi, so the guard needs one.
 */
using UnityEngine;

/// <summary>
/// A guard's health.
/// </summary>
public class DamageManager : MonoBehaviour
{
    public float Health = 100f;
    public float CurrentHealth = 100f;

    public void FncResetHealth()
    {
        CurrentHealth = Health;
        GetComponent<EnemyAi>().IsAlive = true;
    }
}
