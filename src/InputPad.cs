/*
 * Reads the first touch, or the left mouse button, once per frame and sorts the gesture into a
 * PadPhase. Screen pixels are scaled into a fixed 1080x1920 pad space, and from there into a unit
 * joystick disc around PadCenter. Update sets the static Instance, resizes the pad UI and the
 * camera viewport through UpdateHeight, and then runs InputUpdate. InputUpdate stores the previous
 * and current positions that every Pad and Joy property reads. A press that starts and ends in the
 * rightmost 5% of the screen changes Height instead of giving input.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class InputPad : MonoBehaviour
{
    // Specify maximum extents for input touch pad.
    public static readonly Vector2 PadResolution = new Vector2(1080f, 1920f);

    private static InputPad _instance;
    public static InputPad Instance {
        get {return _instance;}
        private set {_instance = value;}
        }


        /// <summary>
        /// Each axis is scaled on its own, so the aspect ratio is not kept; on a 540x960 screen
        /// both ratios are 2, and (270,480) becomes (540,960).
        /// </summary>
        public static Vector2 Screen2Pad(Vector2 position)
        {
            float ratioWidth  = PadResolution.x/ Screen.width;
            float ratioHeight = PadResolution.y/ Screen.height;
            position.x *= ratioWidth;
            position.y *= ratioHeight;
            return position;
        }

        public static Vector2 Pad2Screen(Vector2 position)
        {
            float ratioWidth  = PadResolution.x/ Screen.width;
            float ratioHeight = PadResolution.y/ Screen.height;
            position.x /= ratioWidth;
            position.y /= ratioHeight;
            return position;
        }

        // Select relative height (% of screen height)
        [Range(0f,1f)]
        public float Height;

        public Canvas PadCanvas;

        // Gui things
        public ParticleCursor Cursor;
        
        public Image JoyRadiusImage;
        public Image JoyInnerRadiusImage;
        public Image CenterRadiusImage;

        // Duration below which input is a tap
        public float TapTime;

        // Above this speed, we consider the player to be "dragging"
        public float DragThresh;

        // Above this speed, we consider the player to be "swiping"
        public float SwipeThresh;

        // Percent of movement not counted as input, around center of Joy pad
        public float CenterRadius;

        // Percent of movement from inner radius to border of actual radius
        public float JoyBorder;

        /// <summary>
        /// Screen-pixel position of the current touch. After release it keeps its last value, which
        /// SlidingRightSide and the Pad properties still read.
        /// </summary>
        private Vector3 _touchPosition;
        private Vector3 _startTouchPosition;
        private bool _gettingInput;

        private float _touchStartTime;

        /// <summary>
        /// Largest joystick velocity seen since the current press began; it is reset on each press
        /// and only grows until then.
        /// </summary>
        private Vector2 _maxVelocity;
        public Vector2 MaxVelocity { get { return _maxVelocity; } private set { _maxVelocity=value; } }

        private Vector3 _prevPosition;

        private Vector2 _swipeVelocity;
        public Vector2 SwipeVelocity { get { return _swipeVelocity; } private set { _swipeVelocity=value; } }

        private PadPhase _phase;

        public PadPhase Phase { get { return _phase; } private set { _phase=value; } }

        /// <summary>
        /// Centre of the pad strip: horizontally centred, at half the strip height. With Height 0.3
        /// this is (540, 288).
        /// </summary>
        public Vector2 PadCenter {
            get { return new Vector2(.5f*PadResolution.x, 0.5f* Height * PadResolution.y) ; }
        }

        public Vector2 PadPosition {
            get {
                if (SlidingRightSide) {
                    return PadCenter;
                } else return Screen2Pad(_touchPosition);
            }
        }

        public Vector2 PadPrevPosition {
            get {
                if (SlidingRightSide) {
                    return PadCenter;
                } else return Screen2Pad(_prevPosition);
            }
        }

        /// <summary>
        /// Uses joystick positions, so it gives the same joystick-units-per-second value as
        /// JoyVelocity.
        /// </summary>
        public Vector2 PadVelocity
        {
            get{
                if (SlidingRightSide) {
                    return Vector2.zero;
                } else return (JoyPosition - JoyPrevPosition)/Time.deltaTime;
            }
        }

        /// <summary>
        /// Offset from PadCenter as a fraction of JoyRadius: length 0 at the centre and 1 at or
        /// beyond the joystick edge.
        /// </summary>
        public Vector2 JoyPosition {
            get {
                if (SlidingRightSide) {
                    return Vector2.zero;
                } else {
                    return Pad2Joy(Screen2Pad(_touchPosition));
                }
            }
        }

        public Vector2 JoyPrevPosition {
            get {
                if (SlidingRightSide) {
                    return Vector2.zero;
                } else
                {
                    return Pad2Joy(Screen2Pad(_prevPosition));
                }
                
            }
        }

        /// <summary>
        /// Change in joystick position since last frame per second. Moving from 0.2 to 0.5 in a
        /// 0.02 s frame gives 15. DragThresh and SwipeThresh are compared against these units.
        /// </summary>
        public Vector2 JoyVelocity
        {
            get{
                if (SlidingRightSide) {
                    return Vector2.zero;
                } else return (JoyPosition - JoyPrevPosition)/Time.deltaTime;
            }
        }



        /// <summary>
        /// Half the pad height, shrunk by the JoyBorder fraction; Height 0.3 gives a half-height of
        /// 288, and JoyBorder 0.1 gives 259.2.
        /// </summary>
        public float JoyRadius {
            get { float halfPadHeight = 0.5f * PadHeight; return halfPadHeight - JoyBorder * halfPadHeight; }
        }

        public float PadHeight {
            get { return Height * PadResolution.y; }
        }

        public float PadWidth {
            get { return PadResolution.x; }
        }

        /// <summary>
        /// True only when both the press start and the current position lie past 95% of screen
        /// width; on a 1080-pixel-wide screen that is x &gt; 1026.
        /// </summary>
        public bool SlidingRightSide
        {
            get
            {
                float releaseX = _touchPosition.x;
                float pressX = _startTouchPosition.x;
                float border =Screen.width - 0.05f*Screen.width;
                return ( releaseX > border && pressX > border);
            }
        }

        public bool PadDown {
            get {
                if (SlidingRightSide) {
                    return false;
                }
                // Counts as down only after half of TapTime has passed, so short taps never report
                // down.
                return _gettingInput && (Time.time - _touchStartTime) >= 0.5f*TapTime;
            }
        }

        /// <summary>
        /// Turns a pad position back into pad coordinates that are limited to the joystick circle
        /// around PadCenter.
        /// </summary>
        public Vector2 JoyClamp(Vector2 padPos) {
        Vector2 dir = Pad2Joy(padPos);
        return PadCenter + JoyRadius * dir;
    }

    /// <summary>
    /// Direction times the distance, clamped to 0..1. With centre (540,288) and radius 259.2, the
    /// point (1058.4,288) gives magnitude 2, clamped to 1, so (1,0). At the exact centre the
    /// normalized vector is zero, so zero is returned.
    /// </summary>
    public Vector2 Pad2Joy(Vector2 padPos) {
        
        Vector2 diff = padPos - PadCenter;
        float mag = diff.magnitude / JoyRadius;
        mag = Mathf.Clamp01(mag);
        return mag * diff.normalized;
    }

    /// <summary>
    /// Sizes the canvas to the pad strip and moves the camera viewport up by Height so the scene
    /// renders above the pad. The outer image gets the full pad height as its diameter, the inner
    /// image 2*JoyRadius, and the centre image its dead zone.
    /// </summary>
    public void UpdateHeight()
    {
        if (PadCanvas == null)
        {
            return;
        }
        RectTransform pad_rect = PadCanvas.GetComponent<RectTransform>();
        pad_rect.sizeDelta = new Vector2(PadResolution.x, PadHeight);
        Rect camRect = Camera.main.rect;
        camRect.y = Height;
        Camera.main.rect = camRect;

        pad_rect = JoyRadiusImage.GetComponent<RectTransform>();
        pad_rect.sizeDelta = new Vector2(PadHeight, PadHeight);

        // CenterRadius is a fraction of JoyRadius, the same fraction that InputUpdate tests
        // JoyPosition.magnitude against for CenterHold.
        float centerSize = 2f * JoyRadius * CenterRadius;
        pad_rect = CenterRadiusImage.GetComponent<RectTransform>();
        pad_rect.sizeDelta = new Vector2(centerSize, centerSize);

        pad_rect = JoyInnerRadiusImage.GetComponent<RectTransform>();
        pad_rect.sizeDelta = new Vector2(2f*JoyRadius, 2f*JoyRadius);
    }


    /// <summary>
    /// Every phase seen since the last press, listed in the debug text.
    /// </summary>
    private HashSet<PadPhase> _debugPhaseSet = new HashSet<PadPhase>();

    public void DebugSetDragThresh(float value)
    {
        DragThresh = value;
    }

    public void DebugSetSwipeThresh(float value)
    {
        SwipeThresh = value;
    }

    // Use this for initialization
    void Awake()
    {
        // Stops touches from also being reported through the mouse branch of InputUpdate; the
        // cursor stays hidden until the first press.
        Input.simulateMouseWithTouches = false;
        Cursor.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Instance is assigned here rather than in Awake, so it stays null until the first Update.
        Instance = this;
        UpdateHeight();
        InputUpdate();
    }

    bool _debugSwiped;

    void InputUpdate()
    {
        // Kept so that a Swipe can tell whether it started this frame or is continuing.
        PadPhase oldPhase = Phase;
        // Default
        Phase = PadPhase.None;

        bool wasGettingInput = _gettingInput;
        _gettingInput = false;
        // Copied before the new read so that JoyVelocity compares this frame with the last one.
        _prevPosition = _touchPosition;
        // Only touch 0 is read. The mouse branch includes the button-up frame, so a mouse release
        // counts as input for one more frame and is detected on the next.
        if (Input.touchCount > 0 && 
            ( Input.GetTouch(0).phase == TouchPhase.Began || 
             Input.GetTouch(0).phase == TouchPhase.Moved || 
             Input.GetTouch(0).phase == TouchPhase.Stationary)) {
            Touch t = Input.GetTouch(0);
            _touchPosition = t.position;
            _gettingInput=true;
        } else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) {
            _touchPosition = Input.mousePosition;
            _gettingInput = true;
        }
        if (_gettingInput)
        {
            if (JoyVelocity.sqrMagnitude > MaxVelocity.sqrMagnitude)
            {
                MaxVelocity = JoyVelocity;
            }

        }
        // Was just pressed or released
        if (_gettingInput != wasGettingInput) {
            Cursor.enabled = _gettingInput;
            if (_gettingInput) {
                // Just pressed
                _touchStartTime = Time.time;
                _startTouchPosition = _touchPosition;
                // Resetting the previous position makes the first frame's velocity zero instead of
                // a jump from the last touch.
                _prevPosition = _touchPosition;
                Phase = PadPhase.Begin;
                MaxVelocity = Vector2.zero;
                _debugSwiped = false;
                _debugPhaseSet.Clear();
            } else {
                // Just released
                if (Time.time - _touchStartTime < TapTime) {
                    if (MaxVelocity.magnitude>SwipeThresh)
                    {
                        Phase=PadPhase.Swipe;
                        _debugSwiped = true;
                        SwipeVelocity = MaxVelocity;
					}
					else Phase = PadPhase.Tap;

				} else {
                    
					Phase = PadPhase.End;
				}
			}
		} else if (_gettingInput) {
            // Until TapTime passes, a held press stays None. After that the checks run in order:
            // current speed → Swipe, peak speed → Drag, inside the dead zone → CenterHold,
            // otherwise Hold. Since the peak never drops, Drag persists once reached.
            if (Time.time - _touchStartTime >= TapTime) {
                if (JoyVelocity.magnitude>SwipeThresh)
                {
                    Phase=PadPhase.Swipe;
                    _debugSwiped = true;
                        // A new swipe takes the current velocity; a continuing swipe keeps only a
                        // faster one.
                        if (oldPhase != PadPhase.Swipe)
                        {
                            SwipeVelocity = JoyVelocity;
                        }
                        else if (JoyVelocity.sqrMagnitude>SwipeVelocity.sqrMagnitude)
                        {
                            SwipeVelocity = JoyVelocity;
                        }
                }
                else if ( MaxVelocity.magnitude > DragThresh)
                {
                    Phase = PadPhase.Drag;
                }
                else if (JoyPosition.magnitude < CenterRadius)
                {
                    Phase = PadPhase.CenterHold;
                }
                else
					Phase = PadPhase.Hold;
				}
			}

        // case AbandonWhenSliding
        if (SlidingRightSide)
        {
            // Touch y 576 on a 1920-pixel-high screen sets Height 0.3; UpdateHeight applies it on
            // the next Update.
            Height = _touchPosition.y / Screen.height;
            Phase = PadPhase.None;
        }

		_debugPhaseSet.Add (Phase);
		string debugSetString = "";
		foreach (PadPhase p in _debugPhaseSet) {
			debugSetString += p.ToString () + "\n";
		}

        DebugText.Text = MaxVelocity.magnitude.ToString("F2") +"\n"+ Phase.ToString() + "\nSwiped: "+_debugSwiped+"\n"+ debugSetString;

    }

    /// <summary>
    /// Reapplies the layout when inspector values change.
    /// </summary>
    void OnValidate()
    {
        UpdateHeight();
    }

}
