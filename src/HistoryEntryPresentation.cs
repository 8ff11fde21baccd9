/*
 * Turns a token history record into three display strings, computed once in the constructor: a
 * timestamp, a localized event name and a source name.
 */
using Net.Sf.History;
using DradaLor.Properties;

namespace DradaLor
{
    public class HistoryEntryPresentation
    {
        private readonly HistoryEntry historyEntry;

        public string Moment { get; private set; }

        public string Event { get; private set; }

        public string Source { get; private set; }

        public HistoryEntryPresentation(HistoryEntry historyEntry)
        {
            // This field must be assigned before getSource and getEvent run, since both read it.
            this.historyEntry = historyEntry;

            // HH gives a 24-hour clock, so 2 PM shows as 14. Here ':' is the culture's time
            // separator and '-' is a literal.
            Moment = historyEntry.Moment.ToString("yyyy-MM-dd HH:mm:ss");
            Source = getSource();
            Event = getEvent();
        }

        private string getEvent()
        {
            switch (historyEntry.Event)
            {
                case HistoryEvent.AdminAccessViolation:
                    return Resources.HistoryEvent_AdminAccessViolation;
                case HistoryEvent.AdminPinChanged:
                    return Resources.HistoryEvent_AdminPinChanged;
                case HistoryEvent.InitialPersonalization:
                    return Resources.HistoryEvent_InitialPersonalization;
                case HistoryEvent.TokenInitialization:
                    return Resources.HistoryEvent_TokenInitialization;
                case HistoryEvent.UserAccessViolation:
                    return Resources.HistoryEvent_UserAccessViolation;
                case HistoryEvent.UserPinChanged:
                    return Resources.HistoryEvent_UserPinChanged;
                // Any event not listed falls back to a generic unknown text instead of throwing.
                default:
                    return Resources.HistoryEvent_Unknown;
            }
        }

        private string getSource()
        {
            switch (historyEntry.Source)
            {
                // Known sources map to fixed literals rather than resource strings; only the
                // fallback is localized.
                case HistorySource.UserClient:
                    return "DradaLor";
                case HistorySource.Csp:
                    return "CSP";
                default:
                    return Resources.Unknown;
            }
        }
    }
}
