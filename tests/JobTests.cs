/*
 * Drives a fresh Scene in each test, since xUnit builds a new JobTests per test. Each test checks
 * the pad's phase and values, the cursor, debug text, ball and camera after given input lines.
 * Feed runs one line a set number of times and returns the pad's phase; Near compares x and y to
 * two decimal places. Eleven stationary frames after Began carry a press past TapTime, which is
 * ten frames.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state (Screen, Time, Input, the scripts' Instance) is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the scripts through the example's scene, one input line a frame. The screen is 540 x 960,
/// the pad center is at screen (270, 192) and JoyRadius is 172.8 screen pixels; a frame is 0.02 s
/// and TapTime 0.2 s.
/// </summary>
public class JobTests
{
    private readonly Scene _scene = new Scene();

    public JobTests()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    private PadPhase Feed(string line, int times = 1)
    {
        for (int i = 0; i < times; i++)
            _scene.Run(line);
        return _scene.Pad.Phase;
    }

    private static void Near(float x, float y, Vector3 v)
    {
        Assert.Equal(x, v.x, 2);
        Assert.Equal(y, v.y, 2);
    }

    private static Vector2 Size(Component c)
    {
        return c.GetComponent<RectTransform>().sizeDelta;
    }

    [Fact]
    public void Gestures()
    {
        Assert.Equal(PadPhase.None, Feed("none"));
        // A release with no press before it leaves the phase None and the cursor disabled.
        Assert.Equal(PadPhase.None, Feed("touch Ended 300 200"));
        Assert.False(_scene.Cursor.enabled);

        Assert.Equal(PadPhase.Begin, Feed("touch Began 300 200"));
        Assert.Equal(PadPhase.Tap, Feed("touch Ended 300 200"));

        Feed("touch Began 270 192");
        Feed("touch Moved 370 192");
        Assert.Equal(PadPhase.Swipe, Feed("touch Ended 370 192"));
        Near(28.94f, 0f, _scene.Pad.SwipeVelocity);

        Feed("touch Began 400 192");
        Assert.Equal(PadPhase.Hold, Feed("touch Stationary 400 192", 11));
        Assert.Equal(PadPhase.End, Feed("touch Ended 400 192"));
    }

    [Fact]
    public void Joystick()
    {
        // 356.4 is the centre's 270 plus 86.4, half of JoyRadius, hence JoyPosition 0.5; pad
        // positions are twice the screen ones, so 712.8 and 384.
        Feed("touch Began 356.4 192");
        Near(712.8f, 384f, _scene.Pad.PadPosition);
        Near(0.5f, 0f, _scene.Pad.JoyPosition);
        Feed("touch Stationary 356.4 192", 2);
        Assert.False(_scene.Pad.PadDown);
        Feed("touch Stationary 356.4 192", 4);
        Assert.True(_scene.Pad.PadDown);
        // 500 lies beyond 270 + 172.8 = 442.8, so the stick is held at 1 and JoyClamp gives twice
        // 442.8, which is 885.6.
        Feed("touch Moved 500 192");
        Near(1f, 0f, _scene.Pad.JoyPosition);
        Near(885.6f, 384f, _scene.Pad.JoyClamp(_scene.Pad.PadPosition));
        Feed("touch Moved 270 192");
        Near(0f, 0f, _scene.Pad.JoyPosition);
        // The stick falls from 1 to 0 in one 0.02 s frame: -1 / 0.02 = -50 per second.
        Near(-50f, 0f, _scene.Pad.JoyVelocity);
        Near(100f, 200f, InputPad.Pad2Screen(new Vector2(200f, 400f)));
        Feed("touch Ended 270 192");

        Assert.Equal(PadPhase.Begin, Feed("mouse 356.4 192"));
        Near(0.5f, 0f, _scene.Pad.JoyPosition);
        Feed("up 356.4 192");
        Assert.Equal(PadPhase.Tap, Feed("none"));
    }

    [Fact]
    public void ResizeStrip()
    {
        // A press at x 530, near the 540-pixel right edge, resizes the pad instead of moving the
        // stick: moving to y 480 sets Height to 480 / 960 = 0.5, and the phase stays None.
        Feed("touch Began 530 100");
        Assert.Equal(PadPhase.None, Feed("touch Moved 530 480"));
        Assert.Equal(0.5f, _scene.Pad.Height, 3);
        Near(540f, 480f, _scene.Pad.PadPosition);
        Near(0f, 0f, _scene.Pad.JoyPosition);
        Assert.False(_scene.Pad.PadDown);
        Feed("touch Stationary 530 480");
        Near(1080f, 960f, Size(_scene.Pad.PadCanvas));
        Near(960f, 960f, Size(_scene.Pad.JoyRadiusImage));
        Near(864f, 864f, Size(_scene.Pad.JoyInnerRadiusImage));
        Near(172.8f, 172.8f, Size(_scene.Pad.CenterRadiusImage));
        Assert.Equal(0.5f, Camera.main.rect.y, 3);
        Feed("touch Ended 530 480");

        // A press in the strip that leaves it is a joystick gesture again.
        Feed("touch Began 530 100");
        // The resize still ran from the press at y 100 before it left the strip: 100 / 960 =
        // 0.104.
        Assert.Equal(PadPhase.Drag, Feed("touch Stationary 400 100", 11));
        Assert.Equal(0.104f, _scene.Pad.Height, 3);
    }

    [Fact]
    public void InspectorHeightEdit()
    {
        // A height command runs no frame; OnValidate alone resizes the canvas to 1080 x 480 and
        // moves the viewport to 0.25.
        Feed("height 0.25");
        Near(1080f, 480f, Size(_scene.Pad.PadCanvas));
        Near(480f, 480f, Size(_scene.Pad.JoyRadiusImage));
        Assert.Equal(0.25f, Camera.main.rect.y, 3);
    }

    [Fact]
    public void DebugDisplay()
    {
        Feed("touch Began 270 192");
        Feed("touch Moved 370 192");
        Feed("touch Ended 370 192");
        Assert.Equal("28.94\nSwipe\nSwiped: True\nBegin\nNone\nSwipe\n", _scene.Text.text);
    }

    [Fact]
    public void DebugSliders()
    {
        // The same 14-pixel move, 356 to 370, then a long hold reads Drag at the default
        // DragThresh 3 and Hold after drag-thresh 5; the 100-pixel swipe becomes a Tap at
        // swipe-thresh 40.
        Feed("touch Began 356 192");
        Feed("touch Moved 370 192");
        Assert.Equal(PadPhase.Drag, Feed("touch Stationary 370 192", 11));
        Feed("touch Ended 370 192");
        Feed("drag-thresh 5");
        Feed("touch Began 356 192");
        Feed("touch Moved 370 192");
        Assert.Equal(PadPhase.Hold, Feed("touch Stationary 370 192", 11));
        Feed("touch Ended 370 192");

        Feed("swipe-thresh 40");
        Feed("touch Began 270 192");
        Feed("touch Moved 370 192");
        Assert.Equal(PadPhase.Tap, Feed("touch Ended 370 192"));
    }

    [Fact]
    public void Cursor()
    {
        int particles = _scene.Trail.particleCount;
        Feed("touch Began 500 192");
        Assert.True(_scene.Cursor.enabled && _scene.Trail.isPlaying && _scene.Sprite.gameObject.activeSelf);
        // The cursor starts at the touch in pad coordinates, 2 × 500 = 1000, and after the hold
        // sits at the stick's edge, 885.6.
        Near(1000f, 384f, _scene.Cursor.transform.position);

        Assert.Equal(PadPhase.Hold, Feed("touch Stationary 500 192", 11));
        Near(885.6f, 384f, _scene.Cursor.transform.position);
        Assert.True(_scene.Line.gameObject.activeSelf);
        Assert.Equal(5, _scene.Line.positionCount);
        // The five line points run evenly from the pad centre 540 to the cursor at 885.6, so the
        // middle one is 712.8.
        Near(540f, 384f, _scene.Line.GetPosition(0));
        Near(712.8f, 384f, _scene.Line.GetPosition(2));
        Near(885.6f, 384f, _scene.Line.GetPosition(4));

        Feed("touch Ended 500 192");
        Assert.False(_scene.Cursor.enabled || _scene.Trail.isPlaying || _scene.Sprite.gameObject.activeSelf);
        Assert.False(_scene.Line.gameObject.activeSelf);
        Assert.Equal(particles + 1, _scene.Trail.particleCount);
    }

    [Fact]
    public void Ball()
    {
        Feed("touch Began 400 192");
        Feed("touch Stationary 400 192", 30);
        // After thirty frames the ball's x velocity equals Speed 10 times the stick's x.
        Assert.Equal(_scene.Pad.JoyPosition.x * 10f, _scene.Ball.velocity.x, 3);
        Assert.True(_scene.Ball.transform.position.x > 1f);
        Assert.Equal(_scene.Ball.transform.position.x, Camera.main.transform.position.x);

        Feed("touch Ended 400 192");
        Feed("none", 2);
        Assert.InRange(_scene.Ball.velocity.x, 6f, 7.2f);
        Feed("none", 20);
        Assert.Equal(0f, _scene.Ball.velocity.x);
    }

    [Fact]
    public void Dash()
    {
        // A held swipe upward: three frames of Swipe, one push.
        Feed("touch Began 270 192");
        Feed("touch Stationary 270 192", 11);
        Feed("touch Moved 270 232");
        Feed("touch Moved 270 272");
        Assert.Equal(PadPhase.Swipe, Feed("touch Moved 270 312"));
        // JumpSpeed 8 less two frames of gravity, 2 × 9.81 × 0.02 = 0.3924, gives 7.6076.
        Assert.Equal(8f - 2f * 9.81f * 0.02f, _scene.Ball.velocity.y, 3);
        Feed("touch Ended 270 312");
        // A hundred frames let the ball land before the sideways swipe, whose push sets velocity
        // (8, 0).
        Feed("none", 100);

        Feed("touch Began 270 192");
        Feed("touch Moved 370 192");
        Feed("touch Ended 370 192");
        Near(8f, 0f, _scene.Ball.velocity);
    }

    [Fact]
    public void HeldPhasesInPriorityOrder()
    {
        Feed("touch Began 300 192");
        Feed("touch Stationary 300 192", 11);
        // While a press is held, a moving frame reads Swipe over Drag, and a still frame away from
        // the press point reads Drag.
        Assert.Equal(PadPhase.Swipe, Feed("touch Moved 400 192"));
        Assert.Equal(PadPhase.Swipe, Feed("touch Moved 270 192"));
        Assert.Equal(PadPhase.Drag, Feed("touch Stationary 270 192"));
        Feed("touch Ended 270 192");

        Feed("touch Began 270 192");
        Assert.Equal(PadPhase.CenterHold, Feed("touch Stationary 270 192", 11));
        Feed("touch Ended 270 192");
        Feed("touch Began 400 192");
        Assert.Equal(PadPhase.Hold, Feed("touch Stationary 400 192", 11));
    }

    [Fact]
    public void SwipeVelocityOfAHeldSwipe()
    {
        Feed("touch Began 200 192");
        Feed("touch Stationary 200 192", 11);
        Feed("touch Moved 300 192");
        Feed("touch Moved 350 192");
        Assert.Equal(PadPhase.Swipe, _scene.Pad.Phase);
        Near(28.94f, 0f, _scene.Pad.SwipeVelocity);

        Feed("touch Stationary 350 192");
        Feed("touch Moved 400 192");
        // A 50-pixel move after a still frame gives half the velocity of the earlier swipe.
        Near(14.47f, 0f, _scene.Pad.SwipeVelocity);
    }
}
