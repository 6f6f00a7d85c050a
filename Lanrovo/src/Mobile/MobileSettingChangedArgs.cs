namespace Lanrovo.Mobile
{
    /// <summary>
    /// One remote setting that MobileSettings.Update found added, changed or removed; OldValue is
    /// null for an added setting and NewValue is null for a removed one.
    /// </summary>
    public class MobileSettingChangedArgs : System.EventArgs
    {
        public string SettingName { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
    }
}
