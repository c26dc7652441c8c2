namespace RalraTo.Utility
{
    /// <summary>
    /// Camera parameters that the value shakes change.
    /// </summary>
    public interface ICameraConfig
    {
        float CurrentCameraDistance { get; set; }
        float CurrentHorizontalAngle { get; set; }
        float CurrentVerticalAngle { get; set; }
        UnityEngine.Vector3 CenterOffset { get; set; }
        void Calculate();
    }
}
