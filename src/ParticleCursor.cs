/*
 * Shows a cursor sprite, particle trail and line that follow InputPad's touch in pad coordinates.
 * Enabling starts the trail and shows the sprite and line. Disabling stops the trail, emits one
 * last particle and hides both. In Drag or Hold the cursor is clamped to the joystick circle and a
 * line runs to it from the pad centre; otherwise the line is hidden.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ParticleCursor : MonoBehaviour
{

    public LineRenderer CursorLine;
    public int CursorLineResolution;

    private ParticleSystem _cursorTrail;

    private SpriteRenderer _cursor;

    // Use this for initialization
    void Awake()
    {
        _cursorTrail = GetComponentInChildren<ParticleSystem>(true);
        _cursor = GetComponentInChildren<SpriteRenderer>(true);
    }

    void OnEnable()
    {
        _cursorTrail.Play();
        _cursor.gameObject.SetActive(true);
        CursorLine.gameObject.SetActive(true);
    }

    void OnDisable()
    {
        _cursorTrail.Stop();
        _cursorTrail.Emit(1);
        _cursor.gameObject.SetActive(false);
        CursorLine.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        InputPad pad = InputPad.Instance;
        Vector2 pos = pad.Phase == PadPhase.Drag || pad.Phase== PadPhase.Hold ? pad.JoyClamp(pad.PadPosition):pad.PadPosition;
        Vector3 position = transform.position;
        position.x = pos.x;
        position.y = pos.y;
        transform.position = position;
        if (pad.Phase != PadPhase.Drag && pad.Phase != PadPhase.Hold) {
            CursorLine.gameObject.SetActive(false);
        } else {
            CursorLine.gameObject.SetActive(true);
            Vector3 padCenter = new Vector3(pad.PadCenter.x, pad.PadCenter.y, 0f);
            // The start point takes the cursor's z so the whole line lies in one plane.
            Vector3 start = padCenter + transform.position.z * Vector3.forward;
            Vector3 end = transform.position;
            Vector3[] positions = new Vector3[CursorLineResolution];
            for (int i = 0; i < CursorLineResolution; ++i) {
                // Runs from 0 to 1 inclusive, so five points give 0, 0.25, 0.5, 0.75 and 1.
                float frac = (float)i / (CursorLineResolution - 1);
                positions[i] = Vector3.Lerp(start, end, frac);
            }
            CursorLine.positionCount = CursorLineResolution;
            CursorLine.SetPositions(positions);
        }
    }
}
