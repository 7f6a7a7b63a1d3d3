using UnityEngine;

/// <summary>
/// Turns the player's view from the facing it was last given; yaw is held within minimumX and maximumX,
/// pitch within minimumY and maximumY of that facing.
/// </summary>
public class FPSController : MonoBehaviour
{
    public float minimumX = -360f, maximumX = 360f, minimumY = -60f, maximumY = 60f;
    float rotationX, rotationY;
    Quaternion startRotation, aimedRotation;

    public void Aim(Vector2 delta)
    {
        // A facing set from outside, as FncStartLevel sets the level's PlayerPos, is where aim starts again.
        if (transform.localRotation != aimedRotation)
        {
            startRotation = transform.localRotation;
            rotationX = rotationY = 0f;
        }
        rotationX = Mathf.Clamp(rotationX + delta.x, minimumX, maximumX);
        rotationY = Mathf.Clamp(rotationY + delta.y, minimumY, maximumY);
        // A positive pitch looks up, which is a negative turn about the x axis.
        transform.localRotation = aimedRotation = startRotation * Quaternion.Euler(-rotationY, rotationX, 0f);
    }
}
