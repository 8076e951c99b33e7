namespace IMOService
{
    /// <summary>
    /// HTTP method of a call to the IMO server.
    /// </summary>
    public enum WebRequestMethodEnum
    {
        Get,
        Post,
        Put,
        Patch,
        Delete
    }
}
