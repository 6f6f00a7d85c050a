using System;

namespace Lanrovo.Framework.Enums
{
    /// <summary>
    /// The Address Type
    /// </summary>
    public enum AddressType
    {
        /// <summary>
        /// Numbering starts at 1, so default(AddressType), which is 0, matches no named member.
        /// </summary>
        Home = 1,
        Shipping = 2,
        Billing = 3,
        Business = 4
    }
}
