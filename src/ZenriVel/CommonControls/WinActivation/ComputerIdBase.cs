/*
 * Holds the ten ComputerIdItem objects that make up a machine fingerprint and exposes each through
 * a named read-only property. The constructor is internal, so only types in the same assembly can
 * derive from it, and derived constructors are expected to fill the items. Each item is created
 * once with fixed constructor arguments and never replaced.
 */
using System.Reflection;

namespace ZenriVel.CommonControls.WinActivation;

[Obfuscation(Feature = "preset(maximum)", Exclude = false)]
public class ComputerIdBase
{
    private readonly ComputerIdItem _bi;
    private readonly ComputerIdItem _cd;
    private readonly ComputerIdItem _cp;
    private readonly ComputerIdItem _gc;
    private readonly ComputerIdItem _hd;
    private readonly ComputerIdItem _id;
    private readonly ComputerIdItem _mc;
    private readonly ComputerIdItem _os;
    private readonly ComputerIdItem _sc;
    private readonly ComputerIdItem _sd;

    internal ComputerIdBase()
    {
        // Every item uses false as its third argument except the MacAddr item, which uses true.
        _bi = new ComputerIdItem(6, 0, false);
        _cd = new ComputerIdItem(7, 0, false);
        _cp = new ComputerIdItem(3, 2, false);
        _gc = new ComputerIdItem(5, 1, false);
        _hd = new ComputerIdItem(10, 1, false);
        _id = new ComputerIdItem(4, 0, false);
        _mc = new ComputerIdItem(10, 2, true);
        _os = new ComputerIdItem(3, 1, false);
        _sc = new ComputerIdItem(5, 0, false);
        _sd = new ComputerIdItem(5, 0, false);
    }

    /// <summary>
    /// Each property returns the same item instance every time, so callers change its contents only
    /// through the item's own methods.
    /// </summary>
    public ComputerIdItem BIOS => _bi;

    public ComputerIdItem CD => _cd;
    public ComputerIdItem CPU => _cp;
    public ComputerIdItem Graphics => _gc;
    public ComputerIdItem HardDrive => _hd;
    public ComputerIdItem IDE => _id;
    public ComputerIdItem MacAddr => _mc;
    public ComputerIdItem OS => _os;
    public ComputerIdItem SCSI => _sc;
    public ComputerIdItem Sound => _sd;
}
