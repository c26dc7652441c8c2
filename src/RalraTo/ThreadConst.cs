namespace RalraTo
{
    /// <summary>
    /// The worker thread a ThreadAction runs on.
    /// </summary>
    public enum ThreadConst
    {
        UNKOWN,
    }
}
