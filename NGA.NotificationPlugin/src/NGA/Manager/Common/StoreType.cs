/*
 * Names the persisted stores; each storage class passes its member name, via ToString, to
 * StorageWrapper.
 */
namespace NGA.Manager.Common
{
    public enum StoreType
    {
        NotificationDetail,
        LatestResponseType,
        OperationHistory,
        OperationResult,
        UserAction
    }
}
