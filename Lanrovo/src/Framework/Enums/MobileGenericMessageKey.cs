namespace Lanrovo.Framework.Enums
{
    /// <summary>
    /// New ways to show a generic message to the user
    /// </summary>
    public enum MobileGenericMessageKey
    {
        /// <summary>
        /// Numbers are the keys sent for each generic message, so they must stay fixed.
        /// </summary>
        SeatSwapConfirmation = 1,
        PreAccountDeletionConfirmaiton = 2,
        PostAccountDeletionConfirmation = 3
    }
}
