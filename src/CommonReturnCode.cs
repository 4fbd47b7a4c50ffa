namespace TaltaRen
{
    /// <summary>
    /// Return codes shared by the library's calls.
    /// </summary>
    public enum CommonReturnCode
    {
        SUCCESS,
        INTERNAL_ERR,
        NOT_FOUND
    }
}
