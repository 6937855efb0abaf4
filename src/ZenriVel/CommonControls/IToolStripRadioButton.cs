namespace ZenriVel.CommonControls;

/// <summary>
/// A toolstrip item that acts as one radio button of the group with the same RadioButtonGroupId.
/// </summary>
public interface IToolStripRadioButton
{
    int RadioButtonGroupId { get; }

    bool Checked { get; }

    /// <summary>
    /// Sets the checked state without touching the other members of the group.
    /// </summary>
    void SetCheckValue(bool checkValue);
}
