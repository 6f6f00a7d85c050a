/*
 * A ListView whose ScrollToTop only raises ScrollToTopRequest; a subscriber hidden from editor
 * browsing has to perform the actual scroll.
 */
using System;
using System.ComponentModel;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.CustomElements;

public class TalvabexListView : ListView
{
    public TalvabexListView()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public event EventHandler<EventArgs> ScrollToTopRequest;

    public void ScrollToTop()
    {
        ScrollToTopRequest?.Invoke(this, EventArgs.Empty);
    }
}
