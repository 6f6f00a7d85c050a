using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// One row of the points history: points earned (an accumulation) or spent (a redemption), with
/// the balance after it.
/// </summary>
public class LoyaltyTransactionViewModel : TalvabexViewModel
{
    public LoyaltyTransactionViewModel(LoyaltyTransactionMini transaction)
    {
        Transaction = transaction;
    }

    public LoyaltyTransactionMini Transaction { get; }

    bool IsRedemption => Transaction.IsRedemption && Transaction.LoyaltyRedemption != null;
    LoyaltyAccumulationMini Accumulation => Transaction.LoyaltyAccumulation;

    public string Description => IsRedemption ? Transaction.LoyaltyRedemption.Name : Accumulation?.Name ?? string.Empty;

    public string ImageUrl => IsRedemption ? Transaction.LoyaltyRedemption.ImageUrl : Accumulation?.MovieImageUrl;

    public DateTime Date => IsRedemption ? Transaction.LoyaltyRedemption.Date : Accumulation?.Date ?? DateTime.MinValue;

    public string DateText => Accumulation?.IsPending == true && !IsRedemption ? "Pending" : Date.ToString("MMM d, yyyy");

    /// <summary>
    /// "+250 Points" for points earned, "-500 Points" for points spent, "Refunded" for a refund.
    /// </summary>
    public string PointsText
    {
        get
        {
            if (!IsRedemption && Accumulation?.IsRefunded == true)
            {
                return "Refunded";
            }
            var points = IsRedemption ? -Transaction.LoyaltyRedemption.Points : Accumulation?.Points ?? 0;
            return $"{(points > 0 ? "+" : string.Empty)}{points:#,##0} {(Math.Abs(points) == 1 ? "Point" : "Points")}";
        }
    }

    public string RunningTotalText => $"Balance {Transaction.RunningTotal:#,##0}";
}
