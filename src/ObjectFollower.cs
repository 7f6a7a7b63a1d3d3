using UnityEngine;

/// <summary>
/// Keeps looking at Target and, with IsRotateAroundTarget, orbits it.
/// </summary>
public class ObjectFollower : MonoBehaviour
{
    public Transform Target;
    public bool IsRotateAroundTarget;

    void Update()
    {
        if (Target)
        {
            transform.LookAt(Target.position);
            if (IsRotateAroundTarget)
            {
                // 20 degrees a second about the world up axis.
                transform.RotateAround(Target.position, Vector3.up, 20f * Time.deltaTime);
            }
        }
    }
}
