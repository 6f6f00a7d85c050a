/*
 * Defines the mobile platform codes, with Other set apart at 99.
 */
namespace Lanrovo.Framework.Enums
{
    namespace Mobile
    {
        public enum Platform
        {
            iOS = 1,
            Android = 2,
            WindowsPhone = 3,
            WindowsApp = 4,
            Other = 99
        }
    }
}
