namespace Torritix.UnifiedAgent.Common
{
    public sealed class SessionDeets
    {
        public SessionDeets(int sessionId, DateTime logOnTimeUTC)
        {
            SessionId = sessionId;
            LogOnTimeUTC = logOnTimeUTC;
        }

        public int SessionId { get; }

        public DateTime LogOnTimeUTC { get; }
    }
}
