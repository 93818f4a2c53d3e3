namespace Torritix.TechHub.Common.AdHocCollection;

/// <summary>
/// The collector's buffer of recorded ad hoc records is full until a collection drains it.
/// </summary>
[Serializable]
public class BufferFullAdHocCollectionException : AdHocCollectionException
{
    public BufferFullAdHocCollectionException() : base("The buffer of recorded ad hoc collection records is full.")
    {
    }
}
