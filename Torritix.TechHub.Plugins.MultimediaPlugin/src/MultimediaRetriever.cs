namespace Torritix.TechHub.Plugins
{
    using System.Runtime.InteropServices.ComTypes;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Sdk.Common.Identifiers;
    using Torritix.TechHub.Sdk.Common.Utilities.CodecInfoReader.Helper;
    using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;

    /// <summary>
    /// Multimedia Retriever properties.
    /// </summary>
    public class MultimediaDataEx
    {
        /// <summary>
        /// Gets ItemId.
        /// </summary>
        public ItemId ItemId
        {
            get; init;
        }

        /// <summary>
        /// Gets Command time.
        /// </summary>
        public DateTimeOffset CollectionTime
        {
            get; init;
        }

        /// <summary>
        /// Gets multimedia data.
        /// </summary>
        public MultimediaData Data
        {
            get; init;
        }
    }

    /// <summary>
    /// Define media type GUIDs.
    /// </summary>
    public static class MediaTypes
    {
        /// <summary>
        /// Gets the Audio Guid.
        /// </summary>
        public static Guid AudioGuid
        {
            get;
        } = new Guid("73647561-0000-0010-8000-00AA00389B71");

        /// <summary>
        /// Gets the Video Guid.
        /// </summary>
        public static Guid VideoGuid
        {
            get;
        } = new Guid("73646976-0000-0010-8000-00AA00389B71");
    }

    /// <summary>
    /// Represents the information about a codec.
    /// </summary>
    public class CodecInfo
    {
        /// <summary>
        /// Gets or sets the codec information interface.
        /// </summary>
        public IWinMediaCodecInfoAlt CodecInformation
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the GUID representing the media type of the codec. (e.g., audio or video).
        /// </summary>
        public Guid MediaType
        {
            get; set;
        }

        /// <summary>
        /// Gets the name of the codec.
        /// </summary>
        public string Name
        {
            // Each read of Name makes two calls into the codec interface, so callers that need the
            // name more than once pay that cost each time.
            get
            {
                int codecNameLength = 0;
                // The first call passes a null buffer so the interface fills in the needed name
                // length; the second call reads the name into a buffer of that size.
                this.CodecInformation.GetCodecName(this.MediaType, this.Index, null, ref codecNameLength);
                // The length is used as the builder's starting capacity.
                var nameBuilder = new System.Text.StringBuilder(codecNameLength);
                this.CodecInformation.GetCodecName(this.MediaType, this.Index, nameBuilder, ref codecNameLength);
                return nameBuilder.ToString();
            }
        }

        /// <summary>
        /// Gets the index of the codec in the codec information.
        /// </summary>
        public int Index
        {
            get; private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CodecInfo"/> class with the specified codec information, index, and media type.
        /// </summary>
        /// <param name="codecInfo">The codec information interface.</param>
        /// <param name="index">The index of the codec in the codec information.</param>
        /// <param name="mediaType">The GUID representing the media type of the codec.</param>
        public CodecInfo(IWinMediaCodecInfoAlt codecInfo, int index, Guid mediaType)
        {
            this.CodecInformation = codecInfo ?? throw new ArgumentNullException(nameof(codecInfo));
            this.Index = index;
            this.MediaType = mediaType;
        }

        /// <summary>
        /// Retrieves an array of CodecInfo objects based on the specified media type.
        /// </summary>
        /// <param name="mediaType">The GUID representing the media type.</param>
        /// <returns>An array of CodecInfo objects.</returns>
        public static CodecInfo[] GetCodecs(Guid mediaType)
        {
            // One codec information object is shared by every CodecInfo built here, and each entry
            // keeps only its index into that object.
            var codecInformation = (IWinMediaCodecInfoAlt)WindowsMediaCodec.InitiateProfileManager();
            int retrieveCodecCount = 0;
            // The count is read once; if the interface reports zero, an empty array is returned
            // and no codec names are read.
            codecInformation.GetCodecInfoCount(mediaType, out retrieveCodecCount);
            var codecs = new CodecInfo[retrieveCodecCount];
            // Indexes run from 0 to count minus one, which is the range the Name getter later
            // passes back as Index.
            for (int i = 0; i < retrieveCodecCount; i++)
            {
                codecs[i] = new CodecInfo(codecInformation, i, mediaType);
            }

            return codecs;
        }
    }

    /// <summary>
    /// Multimedia Retriever class.
    /// </summary>
    public class MultimediaRetriever : DebugExProperty, IMultimediaRetriever
    {
        private readonly IDtpLog _log;

        /// <summary>
        /// Initializes a new instance of the <see cref="MultimediaRetriever"/> class.
        /// </summary>
        /// <param name="log">IDtp Log.</param>
        public MultimediaRetriever(IDtpLog log)
            : base(log)
        {
            _log = log;
        }

        /// <summary>
        /// This method reads the installed audio and video codecs.
        /// </summary>
        /// <returns>Current codec values.</returns>
        public List<MultimediaDataEx> GetAllCodecData()
        {
            var multimediaData = new List<MultimediaDataEx>();

            var audioCodecs = CodecInfo.GetCodecs(MediaTypes.AudioGuid);
            foreach (var codec in audioCodecs)
            {
                var codecData = new MultimediaData();
                // Name is read once per property, so this and the ItemId below each query the
                // codec interface again.
                codecData.Name = codec.Name;
                codecData.Capability.Add("AudioPlayback");
                // The ItemId is "Multimedia_" followed by the codec name, so two codecs with the
                // same name get the same ItemId.
                multimediaData.Add(new MultimediaDataEx() { CollectionTime = DateTimeOffset.UtcNow, ItemId = new ItemId("Multimedia_" + codec.Name), Data = codecData });
            }

            // Video codecs come after audio codecs, so the returned list keeps that order.
            var videoCodecs = CodecInfo.GetCodecs(MediaTypes.VideoGuid);
            foreach (var codec in videoCodecs)
            {
                var codecData = new MultimediaData();
                codecData.Name = codec.Name;
                codecData.Capability.Add("VideoPlayback");
                // Video entries use the same ItemId prefix as audio entries, so the media type is
                // carried only by the Capability value.
                multimediaData.Add(new MultimediaDataEx() { CollectionTime = DateTimeOffset.UtcNow, ItemId = new ItemId("Multimedia_" + codec.Name), Data = codecData });
            }

            return multimediaData;
        }
    }
}
