/*
 * Turns a CNJoystick and screen drags into commands for a ShipController. Joystick move events
 * store a drag vector. Update hands it to Tank.ControlChanged once and then clears it, so the tank
 * sees zero input on frames with no move event. A separate finger, or the mouse in the editor,
 * drags sideways to turn the turret pivot, and each turn is also sent out through the static
 * OnTurnTurret actions. The joystick's touch events record which finger holds the stick, so that
 * finger is skipped for turret control while the stick is held.
 */
using UnityEngine;
using System;

public class SingleJoyStickController : MonoBehaviour
{
    public CNJoystick joystick;
    public ShipController Tank;
    public GameObject TankBody;
    /// <summary>
    /// These start as empty lambdas, so they can be invoked without a null check when nothing
    /// subscribes.
    /// </summary>
    public static Action<float> OnTurnTurretLeft = (a) =>
    {

    };
    public static Action<float> OnTurnTurretRight = (a) =>
    {

    };
    // turret speed
    const float touchForce = 0.1f;
    const float touchX = 60f;
    const float touchY = 50f;
    private const float turretTorque = 15f;
    GameObject turret;
    private float turretY;
    bool isJoystickTouch;
    Touch joystickFinger;
    /// <summary>
    /// Id of the finger that drags the turret, or -1 when no finger has it.
    /// </summary>
    private int myFingerId = -1;
    Vector3 DragVector;
	float PreviousY;
	float PreviousX;

	float DirectionX;
	float DirectionY;
	Tank3DSoundManager soundManager;
	float lastVal;
	void OnFingerLifted()
    {
        isJoystickTouch = false;
    }
    void OnFingerTouched()
    {
        isJoystickTouch = true;
    }
    /// <summary>
    /// Records the stick's finger; if the turret was using that same finger, the turret lets it go.
    /// </summary>
    void OnTouchReference(Touch joyTouch)
    {
        joystickFinger = joyTouch;
        if (myFingerId == joyTouch.fingerId)
        {
            myFingerId = -1;
        }
    }
    /// <summary>
    /// ResetControls removes the handlers before it calls this again, so each is added once.
    /// </summary>
    void OnEnable()
    {
        if (joystick == null)
        {
            joystick = FindObjectOfType<CNJoystick>();
        }
        if (joystick == null) return;
        joystick.JoystickMovedEvent += OnMove;
        joystick.FingerTouchedEvent += OnFingerTouched;
        joystick.FingerLiftedEvent += OnFingerLifted;
        joystick.FingerTouchedRefEvent += OnTouchReference;

    }
    void OnDisable()
    {
        if (joystick == null)
        {
            return;
        }
        joystick.JoystickMovedEvent -= OnMove;
        joystick.FingerTouchedEvent -= OnFingerTouched;
        joystick.FingerLiftedEvent -= OnFingerLifted;
        joystick.FingerTouchedRefEvent -= OnTouchReference;

    }
    public void ResetControls()
    {
        OnDisable();
        OnEnable();
    }
    void OnMove(Vector3 dragVector)
    {
        DragVector = dragVector;
    }
	void Start(){
		turret = Tank.toFollow;
		turretY = turret.transform.rotation.eulerAngles.y;
		soundManager=FindObjectOfType<Tank3DSoundManager> ();
		joystick = FindObjectOfType<CNJoystick> ();
	}

    bool isMouseDown;
    Vector3 lastTouchPosition;
	void Update(){
        // While the game is paused nothing reaches the tank, and the pending drag is kept.
        if(Methods.isPausedVar)
            return;
		Tank.ControlChanged (DragVector);
		lastVal = DragVector.y;
        DragVector = Vector3.zero;

        #region Turret Movement
        Vector3 deltaPosition = Vector3.zero;
        // In the editor the left mouse button stands in for the turret finger, and it is ignored
        // while the stick is touched.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isMouseDown = true;
                lastTouchPosition = Input.mousePosition;
            }
            if (Input.GetMouseButtonUp(0))
            {
                if (isMouseDown)
                {
                    isMouseDown = false;
                }
            }
            if (isMouseDown && !isJoystickTouch)
            {
                deltaPosition = Input.mousePosition - lastTouchPosition;
                lastTouchPosition = Input.mousePosition;
            }
        }
        else
        {
            // Touch parameterss
            int touchCount = Input.touchCount;
            if (touchCount > 0)
            {
                // no priority one not selected, we select first humble touch
                if (myFingerId == -1)
                {
                    // With no turret finger yet, claim the first touch that has just begun and is
                    // not the stick's finger.
                    for (int i = 0; i < touchCount; i++)
                    {
                        Touch touch = Input.GetTouch(i);

                        // finger from joystick is not allowed to be selected as camera control finger
                        if (!isJoystickTouch || touch.fingerId != joystickFinger.fingerId)
                        {
                            if (touch.phase == TouchPhase.Began)
                            {
                                isMouseDown = true;
                                lastTouchPosition = touch.position;
                                myFingerId = touch.fingerId;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // priority one? is that you?
                    for (int i = 0; i < touchCount; i++)
                    {
                        Touch touch = Input.GetTouch(i);

                        if (isJoystickTouch)
                        {
                            if (touch.fingerId == joystickFinger.fingerId)
                            {
                                continue;
                            }
                        }
                        // lift off, reset
                        if (myFingerId == touch.fingerId && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
                        {
                            isMouseDown = false;
                            myFingerId = -1;
                            break;
                        }
                    }

                    // The owned finger is still down, so its movement since the last frame becomes
                    // the delta.
                    if (myFingerId != -1)
                    {
                        Touch touch = Input.GetTouch(FindMyFingerId());
                        Vector3 touchPosition = touch.position;
                        deltaPosition = touchPosition - lastTouchPosition;
                        lastTouchPosition = touchPosition;
                    }
                }
            }
            else
            {
                // With no touches at all, drop ownership.
                isMouseDown = false;
                myFingerId = -1;
            }
        }


        // apply values
        if (deltaPosition.x > 1f || deltaPosition.x < -1f)
        {
            if (deltaPosition.x > 0)
            {
                float factor = Mathf.Clamp(deltaPosition.x / (Screen.width / 4f), 0, 1);
                Tank.turnTurretRight(factor);
                OnTurnTurretRight(factor);

            }
            else
            {
                // A left drag gives a negative factor; the tank gets its absolute value and the
                // event gets it with its sign.
                float factor = Mathf.Clamp(deltaPosition.x / (Screen.width / 4f), -1, 0);
                Tank.turnTurretLeft(-factor);
                OnTurnTurretLeft(factor);
            }
        }

        #endregion

    }

    /// <summary>
    /// Touch indices can change between frames, so the owned finger is looked up by id; the result
    /// is -1 if the finger is gone.
    /// </summary>
    int FindMyFingerId()
    {
        int count = Input.touchCount;
        for (int i = 0; i < count; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.fingerId == myFingerId)
            {
                return i;
            }
        }
        return -1;
    }
}
