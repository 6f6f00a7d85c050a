/*
 * Turns a refund confirmation into currency strings and visibility flags for display. The refund
 * type passed to the constructor decides whether ticket or concession data supplies the delivery
 * fee. The ticket and concession confirmations are not set by the constructor, so properties that
 * read them stay null or false until they are assigned.
 */
using System.Collections.ObjectModel;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using Lanrovo.Mobile.Utilities;

namespace Lanrovo.Mobile.ViewModels;

public partial class RefundConfirmationViewModel : TalvabexViewModel
{
    public enum RefundType
    {
        TicketConfirmation,
        ConcessionConfirmation
    }

    #region Private Properties

    /// <summary>
    /// Fixed at construction; the fee properties branch on it.
    /// </summary>
    RefundType _refundType;
    #endregion

    #region Observable Properties

    [ObservableProperty]
    ObservableRangeCollection<ConfirmationShowtimeViewModel> _showtimes;

    [ObservableProperty]
    ObservableRangeCollection<ConfirmationConcessionItemViewModel> _concessionItems;
    #endregion

    #region Public Properties

    public RefundConfirmation RefundConfirmation { get; set; }
    public TicketConfirmation TicketConfirmation { get; set; }
    public ConcessionConfirmation ConcessionConfirmation { get; set; }

    /// <summary>
    /// Never returns null, but it requires RefundConfirmation to be non-null.
    /// </summary>
    public List<Coupon> Coupons
    {
        get
        {
            if(RefundConfirmation.Coupons == null)
                return new List<Coupon>();
            return RefundConfirmation.Coupons;
        }
    }

    public string RefundHeaderDateString
    {
        get
        {
            if (RefundConfirmation == null)
                return string.Empty;
            // Formats as the full month name, the unpadded day and a four-digit year in the
            // current culture, followed by " Refund".
            return string.Format("{0:MMMM d, yyyy} Refund", RefundConfirmation.RefundDate);
        }
    }

    public bool ShowCouponInfo
    {
        get
        {
            return Coupons.Count > 0;
        }
    }

    public bool ShowPremiumUpcharges
    {
        // The lifted comparison yields false when RefundConfirmation is null.
        get { return RefundConfirmation?.PremiumUpcharge > 0; }
    }

    public string PremiumUpchargeString
    {
        // Uses current-culture currency format; yields null when RefundConfirmation is null.
        get { return RefundConfirmation?.PremiumUpcharge.ToString("C"); }
    }

    public bool ShowOnlineFeeSubTotal
    {
        // True only for ticket refunds whose confirmation is present, marked as a refund, and
        // carries a positive online fee.
        get { return _refundType == RefundType.TicketConfirmation
                    && TicketConfirmation != null
                    && TicketConfirmation.IsRefund
                    && TicketConfirmation.OnlineFeeSubTotal > 0m; }
    }

    public string OnlineFeeSubTotalString
    {
        get { return TicketConfirmation?.OnlineFeeSubTotal.ToString("C"); }
    }

    public string OnlineFeeSubTotalDescription
    {
        // Dereferences TicketConfirmation without a null check. ProgramName from the base view
        // model is inserted into the sentence.
        get { return TicketConfirmation.OnlineFeeListPrice.ToString("C") + $" per ticket. Online fees are waived when you're a {ProgramName} member."; }
    }

    public bool ShowConcessionsDeliveryFee
    {
        get
        {
            // Any type other than TicketConfirmation falls to the concession confirmation.
            if (_refundType == RefundType.TicketConfirmation)
                return TicketConfirmation?.ConcessionsDeliveryFee > 0m;
            else
                return ConcessionConfirmation?.ConcessionsDeliveryFee > 0m;
        }
    }

    public string ConcessionsDeliveryFeeString
    {
        get
        {
            if (_refundType == RefundType.TicketConfirmation)
                return TicketConfirmation?.ConcessionsDeliveryFee.ToString("C");
            else
                return ConcessionConfirmation?.ConcessionsDeliveryFee.ToString("C");
        }
    }

    public string RefundAmountString
    {
        // Falls back to an empty string rather than null, unlike the fee strings above.
        get { return RefundConfirmation?.RefundTotal.ToString("C") ?? string.Empty; }
    }

    public string RefundTaxAmountString
    {
        get { return RefundConfirmation?.RefundTax.ToString("C") ?? string.Empty; }
    }
    #endregion

    public RefundConfirmationViewModel(RefundConfirmation refund, RefundType refundType)
    {
        RefundConfirmation = refund;
        _refundType = refundType;

        // Both collections start empty and are registered with MakeThreadSafe right away.
        Showtimes = new ObservableRangeCollection<ConfirmationShowtimeViewModel>();
        MakeThreadSafe(Showtimes);

        ConcessionItems = new ObservableRangeCollection<ConfirmationConcessionItemViewModel>();
        MakeThreadSafe(ConcessionItems);
    }

    public decimal CalculateSubtotal()
    {
        decimal subTotal = 0m;

        try
        {
            if (RefundConfirmation != null)
            {
                // Pre-tax amount: a refund total of 25.00 with 2.00 tax gives 23.00. If
                // RefundConfirmation is null, the result stays 0.
                subTotal = RefundConfirmation.RefundTotal - RefundConfirmation.RefundTax;
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance?.LogException(ex);
        }

        return subTotal;
    }
}
