namespace Lanrovo.Mobile.Common.Interfaces
{
    /// <summary>
    /// File access on the device's own file system, by folder and file name.
    /// </summary>
    public interface ILocalFileHandler : IFileHandler
    {
    }
}
