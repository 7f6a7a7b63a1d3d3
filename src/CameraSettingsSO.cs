/*
 * Two serializable settings classes group the tuning values for an orbiting camera and a
 * smooth-follow camera, so Unity can show each group as a nested, editable block in the inspector.
 * The Space attributes only add visual gaps between related fields.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraOrbitSettings
{
    public float distance = 10f;
	
    [UnityEngine.Space(5)] public float horizontalSpeed = 5f;
    public float verticalSpeed = 2.5f;
    public float distanceSpeed = 10f;

    [UnityEngine.Space(5)] public float minVerticalAngle = -20f;
    public float maxVerticalAngle = 80f;

    public float minDistance = 5f;
    public float maxDistance = 50f;

    /// <summary>
    /// These are plain fields with no clamping, so the inspector accepts zero or negative damping.
    /// </summary>
    [UnityEngine.Space(5)] public float orbitDamping = 4f;
    public float distanceDamping = 4f;
}

[Serializable]
public class CameraSmoothFollowSettings
{
    public float distance = 10f;
    public float height = 5f;
    public float viewHeightRatio = 0.5f;
	
    [UnityEngine.Space(5)] public float heightDamping = 2f;
    public float rotationDamping = 3f;
	
    [UnityEngine.Space(5)] public bool followVelocity = true;
    public float velocityDamping = 5f;
}
