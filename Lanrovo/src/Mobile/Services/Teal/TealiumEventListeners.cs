/*
 * Receives Tealium SDK callbacks for visitor updates, consent expiry, dropped and queued
 * dispatches, and published settings. Every handler has an empty body, so registering this object
 * reacts to no event.
 */
using Android.OS;
using Tealium;

#nullable enable
namespace Lanrovo.Mobile.Services.Teal
{
    class TealiumEventListeners : IVisitorUpdatedEventListener, ITealiumEventListener, IConsentExpiredEventListener, IDispatchDroppedEventListener, IDispatchQueuedEventListener, ISettingsPublishedEventListener
    {
        public void OnConsentExpired()
        {
           
        }

        /// <summary>
        /// Dropped and queued dispatches arrive here but nothing is logged or retried.
        /// </summary>
        public void OnDispatchDropped(Dispatch dispatch)
        {
            
        }

        public void OnDispatchQueued(Dispatch dispatch)
        {
            
        }

        public void OnSettingsPublished()
        {
            
        }

        public void OnVisitorUpdated(IVisitorProfile visitorProfile)
        {
            
        }
    }
}
