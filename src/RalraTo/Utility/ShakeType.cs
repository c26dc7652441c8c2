namespace RalraTo.Utility
{
    /// <summary>
    /// Camera shake kinds. Lua passes them as numbers in this order, from 0.
    /// </summary>
    public enum ShakeType
    {
        Random,
        ZoomInOut,
        Forward,
        ZoomOutIn,
        Horizontal,
        Vertical,
        ZoomIn,
        ZoomOut,
        HorizontalAngle,
        VerticalAngle,
        TurnBack,
        ChangeValue,
        ValueTo,
    }
}
