/*
 * Smooths four touch-driven states into Horizontal and Vertical axis values read through GetAxis.
 * UI handlers call FncRace, FncReverse, FncSteerRight and FncSteerLeft to set a flag, a target and
 * a rate. On each frame with Fire1 held, Update moves each axis toward its active target at that
 * rate; otherwise both axes ease back to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class TouchInputManager : MonoBehaviour
{
    bool isRace, isReverse, isSteerRight, isSteerLeft;
    float horizontalAxisPosFinalValue, horizontalAxisNegFinalValue, verticalAxisPositiveFinalValue, verticalAxisNegativeFinalValue, horizontalAxisCurrentValue, verticalAxisCurrentValue, sensitivityX, sensitivityY;
    string axisName;

    void Update()
    {
        if (Input.GetButton("Fire1"))
        {
            // Race wins over reverse and right over left when both flags are set; with neither
            // set, the axis returns to zero.
            if (isRace)
            {
                // MoveTowards steps by at most sensitivity times frame time. Example: sensitivity
                // 2 at 0.02 per frame moves 0.04 each frame, so 0 to 1 takes 25 frames.
                verticalAxisCurrentValue = Mathf.MoveTowards(verticalAxisCurrentValue, verticalAxisPositiveFinalValue, sensitivityY * Time.deltaTime);
            }
            else if (isReverse)
            {
                verticalAxisCurrentValue = Mathf.MoveTowards(verticalAxisCurrentValue, verticalAxisNegativeFinalValue, sensitivityY * Time.deltaTime);
            }
            else
            {
                verticalAxisCurrentValue = Mathf.MoveTowards(verticalAxisCurrentValue, 0f, sensitivityY * Time.deltaTime);
            }

            if (isSteerRight)
            {
                horizontalAxisCurrentValue = Mathf.MoveTowards(horizontalAxisCurrentValue, horizontalAxisPosFinalValue, sensitivityX * Time.deltaTime);
            }
            else if (isSteerLeft)
            {
                horizontalAxisCurrentValue = Mathf.MoveTowards(horizontalAxisCurrentValue, horizontalAxisNegFinalValue, sensitivityX * Time.deltaTime);
            }
            else
            {
                horizontalAxisCurrentValue = Mathf.MoveTowards(horizontalAxisCurrentValue, 0f, sensitivityX * Time.deltaTime);
            }
        }
        else
        {
            horizontalAxisCurrentValue = Mathf.MoveTowards(horizontalAxisCurrentValue, 0f, sensitivityX * Time.deltaTime);
            verticalAxisCurrentValue = Mathf.MoveTowards(verticalAxisCurrentValue, 0f, sensitivityY * Time.deltaTime);
        }
    }

    public void FncRace(bool _pointerOver, float _axisValue, float _sensitivity, string _axisName)
    {
        isRace = _pointerOver;
        verticalAxisPositiveFinalValue = _axisValue;
        // Race and reverse share sensitivityY and the steering calls share sensitivityX, so the
        // latest call sets the rate for both directions.
        sensitivityY = _sensitivity;
        axisName = _axisName;
    }

    public void FncReverse(bool _pointerOver, float _axisValue, float _sensitivity, string _axisName)
    {
        isReverse = _pointerOver;
        verticalAxisNegativeFinalValue = _axisValue;
        sensitivityY = _sensitivity;
        axisName = _axisName;
    }

    public void FncSteerRight(bool _pointerOver, float _axisValue, float _sensitivity, string _axisName)
    {
        isSteerRight = _pointerOver;
        horizontalAxisPosFinalValue = _axisValue;
        sensitivityX = _sensitivity;
        axisName = _axisName;
    }

    public void FncSteerLeft(bool _pointerOver, float _axisValue, float _sensitivity, string _axisName)
    {
        isSteerLeft = _pointerOver;
        horizontalAxisNegFinalValue = _axisValue;
        sensitivityX = _sensitivity;
        axisName = _axisName;
    }

    public float GetAxis(string _axisName)
    {
        // Only Horizontal and Vertical are known; any other name gives 0.
        if(_axisName == "Horizontal")
        {
            return horizontalAxisCurrentValue;
        }
        else if(_axisName == "Vertical")
        {
            return verticalAxisCurrentValue;
        }

        return 0f;
    }
}
