/*
 * Turns touch drags on this UI element into aim input. OnDrag keeps the latest pointer delta, and
 * on mobile each Update sends it, scaled by TouchSensMult, to the player's FPSController.Aim.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchPad : MonoBehaviour, IDragHandler
{
    FPSController fpsMotor;

    Vector2 dragDelta;

    public float TouchSensMult = 0.05f;

    void Start()
    {
        fpsMotor = GenericSingleton<ScManager>.Instance.Player.GetComponent<FPSController>();
    }

    void Update()
    {
        if (GenericSingleton<ScManager>.Instance.IsMobile)
        {
            fpsMotor.Aim(dragDelta * TouchSensMult);

            // Clearing the delta stops a held but unmoving finger from aiming.
            dragDelta = Vector2.zero;
        }
    }

    public void OnDrag(PointerEventData data)
    {
        dragDelta = data.delta;
    }
}
