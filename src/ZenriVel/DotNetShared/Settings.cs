namespace ZenriVel.DotNetShared;

/// <summary>The program's settings that shared code reads.</summary>
public interface ISettings
{
    TelemetryOptions TelemetryOption { get; set; }
}

/// <summary>Whether the user allows error reports to be sent; Uninitialized until asked.</summary>
public enum TelemetryOptions
{
    Uninitialized,
    Off,
    On,
}

/// <summary>The order in which motion rows are listed.</summary>
public enum MotionRowOrder
{
    Ascending,
    Descending,
}

/// <summary>A set of 32 flags stored as one number.</summary>
public readonly struct Flags32
{
    public Flags32(uint value) => Value = value;

    public uint Value { get; }
}

/// <summary>The program's folders, by PathIds.</summary>
public interface ICalmeRo
{
    string GetDirectory(OS.Interfaces.PathIds pathId);
}
