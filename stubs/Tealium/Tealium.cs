// Stand-in for the Tealium SDK (not served by NuGet here): the types this app's Services/Teal code
// uses, written from its callers. Nothing is sent; a dispatch keeps the event name and a copy of the
// data it was given.
namespace Tealium
{
    public enum Environment { Prod }

    public enum LogLevel { Prod }

    public enum Expiry { Forever, UNTIL_RESTART }

    public abstract class Dispatch
    {
        protected Dispatch(string eventName, IDictionary<string, object> data)
        {
            EventName = eventName;
            Data = data == null ? new() : new(data);
        }

        public string EventName { get; }
        public Dictionary<string, object> Data { get; }
    }

    public class TealiumView : Dispatch
    {
        public TealiumView(string viewName, IDictionary<string, object> data) : base(viewName, data) { }
    }

    public class TealiumEvent : Dispatch
    {
        public TealiumEvent(string eventName, IDictionary<string, object> data) : base(eventName, data) { }
    }

    public interface IDispatchValidator
    {
        string Name { get; }
        bool ShouldDrop(Dispatch dispatch);
        bool ShouldQueue(Dispatch dispatch);
    }

    public interface IVisitorProfile { }

    public interface ITealiumEventListener { }

    public interface IVisitorUpdatedEventListener
    {
        void OnVisitorUpdated(IVisitorProfile visitorProfile);
    }

    public interface IConsentExpiredEventListener
    {
        void OnConsentExpired();
    }

    public interface IDispatchDroppedEventListener
    {
        void OnDispatchDropped(Dispatch dispatch);
    }

    public interface IDispatchQueuedEventListener
    {
        void OnDispatchQueued(Dispatch dispatch);
    }

    public interface ISettingsPublishedEventListener
    {
        void OnSettingsPublished();
    }
}

// The app names this namespace with `using` but takes no type from it.
namespace Tealium.Common.Models { static class Marker { } }
