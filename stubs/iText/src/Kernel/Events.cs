// Stand-in for iText 7 (not served here): only the members the project calls; the PDF is written by PdfSharpCore/MigraDocCore.

namespace iText.Kernel.Events
{
    /// <summary>
    /// An event raised by a document; its type names what happened.
    /// </summary>
    public class Event
    {
        private readonly string _type;

        protected Event(string type)
        {
            _type = type;
        }

        public string GetEventType() { return _type; }
    }

    public interface IEventHandler
    {
        void HandleEvent(Event @event);
    }
}
