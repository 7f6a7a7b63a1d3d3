using UnityEngine;

/// <summary>
/// Aim limits of a level's player position, in degrees: min in x, max in y.
/// </summary>
public class PlayerLevelPosHandler : MonoBehaviour
{
    public Vector2 HorizontalLimits = new Vector2(-60f, 60f);
    public Vector2 VerticalLimits = new Vector2(-30f, 30f);
}
