/*
 * Keeps a static debug string and copies every assignment into the Text component of whichever
 * instance last ran Awake, so any script can print status text on screen.
 */
using UnityEngine.UI;
using UnityEngine;

public class DebugText : MonoBehaviour
{
    private static string text;

    private static DebugText _instance;

    private Text _text;
    public static DebugText Instance { get { return _instance; } }

    public static string Text
    {
        get { return text; }
        set
        {
            text = value;
            _instance._text.text = value;
        }
    }

    void Awake()
    {
        _instance = this;
        _text = GetComponent<Text>();
    }
}
