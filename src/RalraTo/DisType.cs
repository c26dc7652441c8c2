namespace RalraTo
{
    /// <summary>
    /// Why the socket closed: an exception, or a normal disconnect.
    /// </summary>
    public enum DisType
    {
        Exception,
        Disconnect,
    }
}
