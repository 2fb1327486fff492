/// <summary>
/// Gesture states InputPad assigns each frame; None when nothing is classified.
/// </summary>
public enum PadPhase {
    Begin,
    End,
    Tap,
    Hold,
	CenterHold,
    Drag,
    Swipe,
    None
}
