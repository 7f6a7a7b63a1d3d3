/*
 * Spins its GameObject about RotateAxis every frame, using the transform that Awake caches.
 */
using UnityEngine;

public class ObjectRotate : MonoBehaviour
{
    private Transform mTransform;

    public Vector3 RotateAxis = new Vector3(0, 0, -1);
    public float RotateSpeed = 20f;

    private void Awake()
    {
        if (GetComponent<Transform>() && !mTransform)
        {
            mTransform = transform;
        }
    }

    private void Update()
    {
        // Scaling by deltaTime makes 20 mean 20 degrees per second about the local axis.
        mTransform.Rotate(RotateAxis, RotateSpeed * Time.deltaTime);
    }
}
