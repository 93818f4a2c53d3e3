namespace Torritix.TechHub.Plugins
{
    using Torritix.TechHub.Datatypes;

    /// <summary>The Multimedia Retriever Interface.</summary>
    /// <remarks>This interface makes is easier to unit test the "retriever" implementation.</remarks>
    public interface IMultimediaRetriever
    {
        /// <summary>
        /// Gets All Codec values.
        /// </summary>
        /// <returns>Null or codec datatype.</returns>
        List<MultimediaDataEx> GetAllCodecData();
    }
}
