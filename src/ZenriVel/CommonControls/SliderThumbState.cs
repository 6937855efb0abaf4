namespace ZenriVel.CommonControls;

/// <summary>
/// How the slider thumb is drawn: at rest, under the pointer, or held down.
/// </summary>
public enum SliderThumbState
{
    Normal,
    Hot,
    Pressed,
}
