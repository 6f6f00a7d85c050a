/*
 * Event data carrying a theater, whether it is now a favorite, and who raised the event.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System;

namespace Lanrovo.Mobile
{
    public class FavoriteTheaterToggledArgs : EventArgs
    {
        public bool IsFavorite { get; set; }

        public BasicTheater Theater { get; set; }

        public object Sender { get; set; }
    }
}
