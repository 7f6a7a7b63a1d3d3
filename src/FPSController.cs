using UnityEngine;

/// <summary>
/// Turns the player's view; yaw is held within minimumX and maximumX, pitch within minimumY and maximumY.
/// </summary>
public class FPSController : MonoBehaviour
{
    public float minimumX = -360f, maximumX = 360f, minimumY = -60f, maximumY = 60f;
    float rotationX, rotationY;

    public void Aim(Vector2 delta)
    {
        rotationX = Mathf.Clamp(rotationX + delta.x, minimumX, maximumX);
        rotationY = Mathf.Clamp(rotationY + delta.y, minimumY, maximumY);
        // A positive pitch looks up, which is a negative turn about the x axis.
        transform.localRotation = Quaternion.Euler(-rotationY, rotationX, 0f);
    }
}
