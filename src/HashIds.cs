using UnityEngine;

/// <summary>
/// Animator parameter ids, hashed once on the GameController so guards set parameters by id.
/// </summary>
public class HashIds : MonoBehaviour
{
    public int FltSpeed, BoolCrouching, BoolShooting, BoolDead, TgrShoot;

    void Awake()
    {
        FltSpeed = Animator.StringToHash("Speed");
        BoolCrouching = Animator.StringToHash("Crouching");
        BoolShooting = Animator.StringToHash("Shooting");
        BoolDead = Animator.StringToHash("Dead");
        TgrShoot = Animator.StringToHash("Shoot");
    }
}
