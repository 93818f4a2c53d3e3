namespace Torritix.TechHub.Plugins
{
    using System.Diagnostics.CodeAnalysis;
    using Torritix.Client.Framework.Interfaces;
    using Torritix.TechHub.Common;
    using Torritix.TechHub.Common.Attributes;
    using Torritix.TechHub.Common.Utilities.BaseClasses;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Sdk.Common.Identifiers;

    /// <summary>
    /// Class used to obtain camera driver related data.
    /// </summary>
    [DtpPlugin(Id, Name, "Collect camera data")]
    public class CameraCollector : BaseCollectorPlugin
    {
        /// <summary>
        /// The identifier of the CameraCollector.
        /// </summary>
        private const string Id = "{e77ef1e3-f4cd-41d2-8b15-8768c0457fdd}";

        /// <summary>
        /// Name of the camera collector.
        /// </summary>
        private const string Name = "Camera Collector Plugin";

        /// <summary>
        /// Identifier string for debug messages: "Camera Collector Plugin Log".
        /// </summary>
        private const string LogId = "CamColl";

        /// <summary>
        /// description of the camera collector.
        /// </summary>
        private const string Description = "Collect camera data";

        /// <summary> ErrorMessage Constant.</summary>
        internal const string ErrorMessage = "Failure during the collection of Camera information.";

        /// <summary> Retriever of camera data.</summary>
        private readonly ICameraRetriever _retriever;

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraCollector"/> class.
        /// </summary>
        /// <param name="agent">Interface used to interact with the agent environment.</param>
        public CameraCollector(IAgent agent)
            : base(LogId)
            => _retriever = new CameraRetriever(this._log);

        /// <summary>
        /// This method returns the data of camera
        /// </summary>
        /// <param name="itemId">The itemId needed by the caller.</param>
        /// <returns>Returns list with CameraData</returns>
        [CollectionMethod]
        [SuppressMessage("Maintainability", "CA1502:Avoid excessive complexity", Justification = "<Pending>")]
        [SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling", Justification = "<Pending>")]
        private List<CollectionDatatypeItem<CameraInfo>> CollectCameraInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            // GetAllCameraData may return null; a null result gives an empty list rather than an
            // error.
            IEnumerable<CameraDataEx> cameraDataList = _retriever.GetAllCameraData();

            if (cameraDataList == null)
            {
                return new();
            }

            // A request for all items returns every entry, including an empty list when no device
            // was found.
            if (itemId.IsAll)
            {
                return cameraDataList.Select(cameraInfo => new CollectionDatatypeItem<CameraInfo>(cameraInfo.Data, cameraInfo.ItemId, cameraInfo.CollectionTime)).ToList();
            }

            // Item ids are built as "Webcam_" plus a device or location id, so a match here needs
            // that exact form.
            List<CollectionDatatypeItem<CameraInfo>> cameraCollectionDataList = cameraDataList.Where(cameraInfo => cameraInfo.ItemId == itemId)
                .Select(cameraInfo => new CollectionDatatypeItem<CameraInfo>(cameraInfo.Data, cameraInfo.ItemId, cameraInfo.CollectionTime))
                .ToList();

            // An empty match means the requested item is unknown to this collector, which is
            // reported as an out-of-range argument instead of returning an empty list.
            return cameraCollectionDataList.Any() ? cameraCollectionDataList : throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
        }
    }
}
