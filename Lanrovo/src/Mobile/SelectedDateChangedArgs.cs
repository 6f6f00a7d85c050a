using System;

namespace Lanrovo.Mobile
{
    /// <summary>
    /// Carries the new selected show date (date part only).
    /// </summary>
    public class SelectedDateChangedArgs : EventArgs
    {
        public DateTime SelectedDate { get; set; }
    }
}
