// Stand-in for the token vendor's PKCS#11 wrapper (Net.Sf.History): the token's event history.
// SoftHSM2 keeps no history, so the stand-in records what it is asked to do on a token.
using System;

namespace Net.Sf.History
{
    public enum HistoryEvent
    {
        Unknown = 0,
        TokenInitialization = 1,
        InitialPersonalization = 2,
        UserPinChanged = 3,
        AdminPinChanged = 4,
        UserAccessViolation = 5,
        AdminAccessViolation = 6
    }

    public enum HistorySource
    {
        Unknown = 0,
        UserClient = 1,
        Csp = 2
    }

    public class HistoryEntry
    {
        public DateTime Moment { get; private set; }

        public HistoryEvent Event { get; private set; }

        public HistorySource Source { get; private set; }

        public HistoryEntry(DateTime moment, HistoryEvent historyEvent, HistorySource source)
        {
            Moment = moment;
            Event = historyEvent;
            Source = source;
        }
    }
}
