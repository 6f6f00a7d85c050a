/*
 * Describes a bulletin with type, title, text, a call-to-action button and link, publish date, a
 * view cap and whether it can be dismissed.
 */
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class Bulletin
    {
        public BulletinType Type { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string CTAButtonText { get; set; }
        public string CTAButtonLinkUrl { get; set; }
        public int Id { get; set; }
        public DateTime LastPublishedDate { get; set; }
        public int MaxViews { get; set; }
        public bool IsDismissable { get; set; }
    }
}
