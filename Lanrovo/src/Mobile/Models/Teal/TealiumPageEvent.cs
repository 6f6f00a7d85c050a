/*
 * Describes a page event for analytics tracking; the event name defaults to page_view, and the
 * attribute dictionary starts empty rather than null.
 */
using System.Collections.Generic;

namespace Lanrovo.Mobile.Models.Teal;

public class TealiumPageEvent
{
    public string ViewModelName { get; set; }
    public string PageName { get; set; }
    public string PageType { get; set; }
    public string EventToTrackName { get; set; } = "page_view";

    public Dictionary<string, object> Attributes { get; set; } = new();
}
