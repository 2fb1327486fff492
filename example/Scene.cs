using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene the engine would load: its objects and inspector values, built in code, and the
/// frames the engine would run, one for each input line.
/// </summary>
public class Scene
{
    public readonly InputPad Pad;
    public readonly ParticleCursor Cursor;
    public readonly ParticleSystem Trail;
    public readonly SpriteRenderer Sprite;
    public readonly LineRenderer Line;
    public readonly Text Text;
    public readonly Rigidbody Ball;

    // In script execution order: InputPad first.
    private readonly MonoBehaviour[] _scripts;

    public Scene()
    {
        // Screen, Time and Camera.main are static, so each new Scene resets them; the 540 x 960
        // screen is the size the tests' pixel figures assume.
        Screen.width = 540;
        Screen.height = 960;
        Time.time = 0f;
        Time.deltaTime = Time.fixedDeltaTime = 0.02f;
        Camera.main = Add<Camera>();

        Canvas canvas = Add<Canvas>(true);
        Pad = canvas.gameObject.AddComponent<InputPad>();
        Pad.PadCanvas = canvas;
        Pad.JoyRadiusImage = Add<Image>(true);
        Pad.JoyInnerRadiusImage = Add<Image>(true);
        Pad.CenterRadiusImage = Add<Image>(true);
        Pad.Height = 0.4f;
        Pad.TapTime = 0.2f;
        Pad.DragThresh = 3f;
        Pad.SwipeThresh = 10f;
        Pad.CenterRadius = 0.2f;
        Pad.JoyBorder = 0.1f;

        Cursor = Add<ParticleCursor>();
        Trail = Add<ParticleSystem>();
        Trail.transform.SetParent(Cursor.transform);
        Sprite = Add<SpriteRenderer>();
        Sprite.transform.SetParent(Cursor.transform);
        Line = Add<LineRenderer>();
        Cursor.CursorLine = Line;
        Cursor.CursorLineResolution = 5;
        Pad.Cursor = Cursor;

        Text = Add<Text>(true);
        DebugText debugText = Text.gameObject.AddComponent<DebugText>();

        Ball = Add<Rigidbody>();
        // The ball starts with its centre at 0.5, the ground height BallPhysics holds it at, so it
        // begins at rest.
        Ball.transform.position = new Vector3(0f, 0.5f, 0f);
        Player player = Ball.gameObject.AddComponent<Player>();
        player.Speed = 10f;
        player.Acceleration = 40f;
        player.Deceleration = 20f;
        player.JumpSpeed = 8f;

        // The cursor wakes before the pad, whose Awake disables it.
        _scripts = new MonoBehaviour[] { Pad, Cursor, debugText, player };
        // Every Awake runs before any OnEnable, and OnEnable goes only to scripts still enabled; a
        // script disabled during an Awake gets OnDisable at once from the enabled setter and then
        // no OnEnable.
        MonoBehaviour[] wakeOrder = { Cursor, debugText, Pad, player };
        foreach (MonoBehaviour script in wakeOrder)
            script.gameObject.SendMessage("Awake");
        foreach (MonoBehaviour script in wakeOrder)
            if (script.enabled)
                script.gameObject.SendMessage("OnEnable");
    }

    /// <summary>
    /// With ui set, the RectTransform is added before T so it replaces the default Transform and
    /// transform returns it, which State relies on for sizeDelta.
    /// </summary>
    private static T Add<T>(bool ui = false) where T : Component, new()
    {
        GameObject gameObject = new GameObject();
        if (ui)
            gameObject.AddComponent<RectTransform>();
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Takes one input line and returns what the scripts computed. Throws FormatException for a
    /// line it cannot read.
    /// </summary>
    public string Run(string line)
    {
        // Repeated spaces yield no empty words; an empty line leaves no words, switches on the
        // empty string and throws.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Touch[] noTouch = new Touch[0];
        switch (words.Length > 0 ? words[0] : "")
        {
            case "drag-thresh" when words.Length == 2:
                Pad.DebugSetDragThresh(Number(words[1]));
                break;
            case "swipe-thresh" when words.Length == 2:
                Pad.DebugSetSwipeThresh(Number(words[1]));
                break;
            case "height" when words.Length == 2:
                Pad.Height = Number(words[1]);
                Pad.gameObject.SendMessage("OnValidate");
                break;
            // Enum.TryParse also accepts plain numbers, so IsDefined is needed: "touch 9 10 10"
            // parses 9 but fails IsDefined and falls to the throwing default.
            case "touch" when words.Length == 4 && Enum.TryParse(words[1], out TouchPhase phase) && Enum.IsDefined(phase):
                Frame(new[] { new Touch { phase = phase, position = Point(words, 2) } }, false, false, Input.mousePosition);
                break;
            case "mouse" when words.Length == 3:
                Frame(noTouch, true, false, Point(words, 1));
                break;
            case "up" when words.Length == 3:
                Frame(noTouch, false, true, Point(words, 1));
                break;
            case "none" when words.Length == 1:
                Frame(noTouch, false, false, Input.mousePosition);
                break;
            default:
                throw new FormatException("cannot read: " + line);
        }
        return State();
    }

    private static float Number(string word)
    {
        // The invariant culture reads "0.5" the same under any locale; a word that is not a number
        // throws FormatException, which Program reports on standard error before reading the next
        // line.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static Vector2 Point(string[] words, int at)
    {
        return new Vector2(Number(words[at]), Number(words[at + 1]));
    }

    /// <summary>One fixed step with this device state: FixedUpdate, the ball's physics, then Update.</summary>
    private void Frame(Touch[] touches, bool mouseHeld, bool mouseUp, Vector3 mousePosition)
    {
        Input.touches = touches;
        Input.leftHeld = mouseHeld;
        Input.leftUp = mouseUp;
        Input.mousePosition = mousePosition;
        Time.time += Time.deltaTime;
        Send("FixedUpdate");
        // Physics runs between the two messages, so velocity set during FixedUpdate moves the ball
        // in the same frame and Update sees the moved ball.
        BallPhysics();
        Send("Update");
    }

    private void Send(string message)
    {
        // The enabled check is made as the loop reaches each script, so a script enabled by an
        // earlier one during this pass receives the same message in this frame, and one disabled
        // is skipped.
        foreach (MonoBehaviour script in _scripts)
            if (script.enabled)
                script.gameObject.SendMessage(message);
    }

    /// <summary>Gravity, then the velocity moves the ball; the ground holds its centre at y = 0.5.</summary>
    private void BallPhysics()
    {
        // Gravity first, then position from the new velocity: at rest velocity.y becomes -0.1962,
        // the step would take y to 0.496, and the ground resets y to 0.5 and velocity.y to 0.
        Ball.velocity.y -= 9.81f * Time.fixedDeltaTime;
        Vector3 position = Ball.transform.position + Time.fixedDeltaTime * Ball.velocity;
        if (position.y < 0.5f)
        {
            position.y = 0.5f;
            Ball.velocity.y = 0f;
        }
        Ball.transform.position = position;
    }

    private string State()
    {
        // The cursor reads hidden while disabled, and line reads 0 while the line object is
        // inactive, whatever its position count.
        return string.Format(CultureInfo.InvariantCulture,
            "t={0:0.00} {1} joy={2} swipe={3} cursor={4} line={5} height={6:0.###} canvas={7} view.y={8:0.###} ball={9} vel={10} cam.x={11:0.##}",
            Time.time, Pad.Phase, Pad.JoyPosition, Pad.SwipeVelocity,
            Cursor.enabled ? Cursor.transform.position.ToString() : "hidden",
            Line.gameObject.activeSelf ? Line.positionCount : 0, Pad.Height,
            Pad.PadCanvas.GetComponent<RectTransform>().sizeDelta, Camera.main.rect.y,
            Ball.transform.position, Ball.velocity, Camera.main.transform.position.x);
    }
}
