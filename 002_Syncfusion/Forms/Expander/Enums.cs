namespace Syncfusion.XForms.Expander
{
    /// <summary>Where the content opens: below the header (Down, also named Bottom) or above it.</summary>
    public enum ExpandDirection
    {
        Down,
        Up,
        Bottom = Down,
    }

    /// <summary>Where the header shows its expand icon. End is the right-hand side (the left one in right-to-left).</summary>
    public enum IconPosition
    {
        Left,
        Right,
        None,
        End = Right,
    }

    /// <summary>The pace of the expand and collapse animation; Custom runs it in no time.</summary>
    public enum AnimationEasing
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        Custom,
    }
}
