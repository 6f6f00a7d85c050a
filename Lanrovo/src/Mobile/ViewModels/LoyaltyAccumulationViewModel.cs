/*
 * Presents one loyalty points entry from a LoyaltyAccumulation as display strings. Every property
 * is derived from Accumulation and falls back to 0, empty, null or a default enum value when no
 * accumulation is set. The setter therefore raises a change notice for all properties at once.
 */
using Lanrovo.Framework.Enums.Loyalty;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System;

namespace Lanrovo.Mobile.ViewModels
{
    public class LoyaltyAccumulationViewModel : TalvabexViewModel
    {
        #region Constructors

        public LoyaltyAccumulationViewModel() { }

        #endregion

        #region Properties

        private LoyaltyAccumulation _accumulation;
        public LoyaltyAccumulation Accumulation
        {
            get { return _accumulation; }
            set
            {
                _accumulation = value;
                // No property has its own field, so one notice for all of them keeps the view in
                // step after any assignment.
                RaiseAllPropertiesChanged();
            }
        }

        public int Id => Accumulation != null ? Accumulation.Id : 0;

        public DateTime? DateAcquired => Accumulation != null ? Accumulation.Date : (DateTime?)null;

        public string Type => Accumulation != null ? Accumulation.Name : string.Empty;

        public AccumulationType AccumType => Accumulation != null ? Accumulation.Type : AccumulationType.Other;

        /// <summary>
        /// TheaterName wins when it is not null. Otherwise a TheaterId of 12 gives "Theatre 12",
        /// and with neither the result is empty.
        /// </summary>
        public string Location => Accumulation != null ? (Accumulation.TheaterName ?? (Accumulation.TheaterId == null ? "" : "Theatre " + Accumulation.TheaterId.Value.ToString())) : string.Empty; 

        public int Points => Accumulation != null ? Accumulation.Points : 0;

        /// <summary>
        /// A missing accumulation reads as NoPointsAddedDueToError, not as success.
        /// </summary>
        public AddLoyaltyPointsResultType ResultCode => Accumulation != null ? Accumulation.ResultCode : AddLoyaltyPointsResultType.NoPointsAddedDueToError;

        public LoyaltyResultMessage LoyaltyResultMessage => Accumulation != null ? Accumulation.LoyaltyResultMessage : null;

        public string StatusLine1
        {
            get
            {
                if (DateAcquired.HasValue)
                    return DateAcquired.Value.ToString("M/d/yy") + (!string.IsNullOrWhiteSpace(Location) ? "  |  " + Location : "");
                else
                    return Location;
            }
        }

        public string PointsCaption
        {
            get
            {
                if (Accumulation == null)
                    return string.Empty;
                // A refund takes precedence over the points count. Otherwise 1 gives "1 Point" and
                // 1500 gives "1,500 Points", using the current culture's group separator.
                if (Accumulation.IsRefunded)
                    return "Refunded";
                else
                    return Accumulation.Points.ToString("#,##0") + (Accumulation.Points == 1 ? " Point" : " Points");
            }
        }

        public string AcquiredDateCaption
        {
            get
            {
                if (Accumulation == null || DateAcquired == null)
                    return string.Empty;
                // Pending is shown only when a date exists, because a missing date has already
                // returned an empty string.
                if (Accumulation.IsPending)
                    return "Pending";
                else
                    return DateAcquired.Value.ToString("MMM d, yyyy");
            }
        }
        #endregion
    }
}
