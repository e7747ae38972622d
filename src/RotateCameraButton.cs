/*
 * Dragging spins the selected garage car about its Y axis and moves the camera up or down; after
 * release the spin coasts. Drag events only record pointer positions, and Update turns them into
 * motion through move, building up speed that speedDamp shrinks each frame.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class RotateCameraButton : BaseUIButtonScript, IEventSystemHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public Transform targetTransform;
    public Transform cameraTransform;
    public Vector2 targetYLimit;
    public Vector2 sensitivity = new Vector2(0.08f, 0.005f);
    public float speedDefault = 0.1f;
    [Range(0,1)]
    public float speedDamp = 0.96f;
    public float speedMultiply = 0.03f;
    public Vector2 defaultSpeed = new Vector2(0.1f, 0.002f);
    private float directionSpin = 1;

    // Use this for initialization
    void Start()
    {
        targetTransform = Garage.Instance.carsArray[DataManager.Instance.currentCar].transform;
        cameraTransform.LookAt(targetTransform.position);
    }

    internal bool isPressed = false;
    private Vector2 touchPosition;
    private Vector2 currentTouch;

    public void OnBeginDrag(PointerEventData eventData)
    {
        isPressed = true;
        touchPosition = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        currentTouch = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isPressed = false;
    }

    private float speedX;
    private float speedY;

    void Update()
    {
        // Read each frame so the spin follows whichever car is currently selected.
        targetTransform = Garage.Instance.carsArray[DataManager.Instance.currentCar].transform;

        mTime += 0.01f;
        // At 0.96, speed halves in about 17 frames (0.96^17 ≈ 0.50).
        speedX *= speedDamp;
        speedY *= speedDamp;
        if (isPressed)
        {
            move(sensitivity.x*(currentTouch.x - touchPosition.x), sensitivity.y*(currentTouch.y - touchPosition.y));
            speedX += Mathf.Abs(currentTouch.x - touchPosition.x);
            speedY += (currentTouch.y - touchPosition.y);
            // The sign lives apart from speedX, and moves of 0.1 or less leave it alone.
            if (Mathf.Abs(currentTouch.x - touchPosition.x) > 0.1f)
                directionSpin = Mathf.Sign(currentTouch.x - touchPosition.x);
            // Without this, each frame would reapply the whole drag since it began.
            touchPosition = currentTouch;
        }
        else
        {
            // Idle spin is the base speed plus the decayed drag speed in the last direction, and
            // the vertical part adds a slow sine-cosine bob from mTime.
            move((defaultSpeed.x + sensitivity.x*speedX*speedMultiply)*directionSpin,
                defaultSpeed.y*Mathf.Sin(mTime*0.4f)*Mathf.Cos(mTime*0.3f + 1f) + sensitivity.y*speedY*speedMultiply);
        }
    }

    private float mTime = 0;

    public void move(float dX, float dY)
    {
        Utils.shiftEulerY(targetTransform.transform, dX);
        Utils.shiftPositionY(cameraTransform.transform, -dY);
        // targetYLimit.x is the lowest camera height and .y the highest.
        cameraTransform.transform.localPosition = new Vector3(cameraTransform.transform.localPosition.x, Mathf.Clamp(cameraTransform.transform.localPosition.y, targetYLimit.x, targetYLimit.y),
            cameraTransform.transform.localPosition.z);
        cameraTransform.LookAt(targetTransform.transform.position);
    }
} 
