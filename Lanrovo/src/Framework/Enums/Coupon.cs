namespace Lanrovo.Framework.Enums
{
	namespace Coupon
    {
        /// <summary>
        /// Indicates the acceptable coupon code types
        /// </summary>
        public enum CouponCodeType
        {
            /// <summary>
            /// Unassigned is 0, so an uninitialised field reads as Unassigned.
            /// </summary>
            Unassigned = 0,
            SameCode = 1,
            UniqueCode = 2,
            PatternCode = 3
        }

        /// <summary>
        /// Indicates the acceptable campaign types
        /// </summary>
        public enum CampaignType
        {
            /// <summary>
            /// Unassigned is 0, so a default value reads as Unassigned.
            /// </summary>
            Unassigned = 0, 
            CineMode = 1,
            CineModeOneTime = 2,
            ThirdPartyLink = 3,
            Notification = 4,
            WeeklyEmailSignUp = 5,
            NotificationThirdPartyLink = 6,
            /// <summary>
            /// Other is 99 rather than the next number, so types added before it do not shift its
            /// value.
            /// </summary>
            Other = 99
        }

    }
    
}
