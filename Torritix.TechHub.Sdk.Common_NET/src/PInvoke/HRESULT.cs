namespace PInvoke
{
    /// <summary>
    /// HRESULT values that the TechHub code compares native results with.
    /// </summary>
    public enum HRESULT : int
    {
        S_OK = 0,
    }
}
