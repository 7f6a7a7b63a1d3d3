using UnityEngine;

/// <summary>
/// One level under ScManager.Levels: where the intro camera and the player stand, and the holder of its guards.
/// </summary>
public class LevelHandler : MonoBehaviour
{
    public Transform IntroCameraPos, PlayerPos;
    public GameObject Enemy;
}
