/*
 * Turns a ticket or concession purchase confirmation into an ECommerceTransaction that carries
 * header totals and one item per ticket line and per concession line. Both builders fill the
 * header from the confirmation, take the category from GetTransactionCategory, and get each item's
 * unit price from CalculatePerItemPrice. The ticket builder also reads member status from the
 * shared Account.Instance. A null confirmation yields null.
 */
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Utilities;

public static class ECommerceHelper
{
	private const string TicketItemCategory = "movie";
	private const string ConcessionItemCategory = "concessions";
	private const string MovieTransactionCategory = "Movie";
	private const string MovieWithSIATTransactionCategory = "Movie|SIAT";
	private const string SIATOnlyTransactionCategory = "SIAT";
	private const string UndefinedTransactionCategory = "Undefined";

	public static ECommerceTransaction CreateECommerceTransaction(TicketConfirmation confirmation)
	{
		if (confirmation == null)
			return null;

		// Coupon codes are pipe-joined, so ["A","B"] becomes "A|B", and an empty list gives an
		// empty string.
		var eCommerceCoupons = confirmation.Coupons.Count > 0 ? string.Join("|", confirmation.Coupons) : string.Empty;

		var eCommerceTransaction = new ECommerceTransaction
		{
			Items = new List<ECommerceItem>()
		};

		// A TransactionId of 0 means no id is set, so the confirmation number is used instead.
		eCommerceTransaction.Id = confirmation.TransactionId == 0 ? confirmation.Confirmation.ToString() : confirmation.TransactionId.ToString();
		eCommerceTransaction.Affiliation = confirmation.Theater.Name;
		eCommerceTransaction.Revenue = confirmation.Amount;
		// Shipping here is the online fee subtotal plus the concessions delivery fee.
		eCommerceTransaction.Shipping = confirmation.OnlineFeeSubTotal + confirmation.ConcessionsDeliveryFee;
		eCommerceTransaction.Tax = confirmation.Tax;
		eCommerceTransaction.Coupon = eCommerceCoupons;
		eCommerceTransaction.Category = GetTransactionCategory(confirmation);
		eCommerceTransaction.MemberStatus = Account.Instance.CustomerAnalyticsType;

		foreach (var showtime in confirmation.Showtimes)
		{
			// The showtime's print attributes are joined once and shared by every ticket item of
			// that showtime.
			var ticketAttributes = showtime.PrintAttributes.Count > 0
				? string.Join("|", showtime.PrintAttributes)
				: string.Empty;

			foreach (var ticket in showtime.Tickets)
			{
				// TicketPrice is treated as the line total and divided by Quantity, so a price of
				// 30 for 3 tickets gives 10 each. A missing price counts as 0.
				eCommerceTransaction.Items.Add(new ECommerceItem
				{
					Id = showtime.MovieId.ToString(),
					Name = showtime.Title,
					Category = TicketItemCategory,
					Affiliation = confirmation.Theater.Id.ToString(),
					Price = CalculatePerItemPrice(ticket.TicketPrice ?? 0, ticket.Quantity),
					Quantity = ticket.Quantity,
					Category2 = ticketAttributes,
					Category3 = ticket.TicketType,
					Variant = ticket.TicketType,
					ShowDateString = showtime.StartTime.ToString("dd-MM-yyyy"),
					ShowTimeString = showtime.StartTime.ToString("HH:mm"),
				});
			}

			// Concession items bought with a showtime carry that showtime's date and time. They
			// get no theater id, Category2 or Category3.
			foreach (var concessionItem in showtime.ConcessionItems)
			{
				eCommerceTransaction.Items.Add(new ECommerceItem
				{
					Id = concessionItem.ProductId.ToString(),
					Name = concessionItem.ProductName,
					Category = ConcessionItemCategory,
					Variant = concessionItem.ProductVariantName,
					Price = CalculatePerItemPrice(concessionItem.ProductSubTotal, concessionItem.Quantity),
					Quantity = concessionItem.Quantity,
					ShowDateString = showtime.StartTime.ToString("dd-MM-yyyy"),
					ShowTimeString = showtime.StartTime.ToString("HH:mm"),
				});
			}
		}

		return eCommerceTransaction;
	}

	/// <summary>
	/// This builder is for concession-only orders. Shipping is only the delivery fee, and no coupon
	/// or member status is set.
	/// </summary>
	public static ECommerceTransaction CreateECommerceTransaction(ConcessionConfirmation confirmation)
	{
		if (confirmation == null)
			return null;

		var eCommerceTransaction = new ECommerceTransaction
		{
			Items = new List<ECommerceItem>()
		};

		eCommerceTransaction.Id = confirmation.TransactionId == 0 ? confirmation.Confirmation.ToString() : confirmation.TransactionId.ToString();
		eCommerceTransaction.Affiliation = confirmation.Theater.Name;
		eCommerceTransaction.Revenue = confirmation.Amount;
		eCommerceTransaction.Shipping = confirmation.ConcessionsDeliveryFee;
		eCommerceTransaction.Tax = confirmation.Tax;
		eCommerceTransaction.Category = GetTransactionCategory(confirmation);

		// Each item is stamped with the confirmation's own StartTime, because there are no
		// showtimes here.
		foreach (var concessionItem in confirmation.ConcessionItems)
		{
			eCommerceTransaction.Items.Add(new ECommerceItem
			{
				Id = concessionItem.ProductId.ToString(),
				Name = concessionItem.ProductName,
				Category = ConcessionItemCategory,
				Variant = concessionItem.ProductVariantName,
				Price = CalculatePerItemPrice(concessionItem.ProductSubTotal, concessionItem.Quantity),
				Quantity = concessionItem.Quantity,
				ShowDateString = confirmation.StartTime.ToString("dd-MM-yyyy"),
				ShowTimeString = confirmation.StartTime.ToString("HH:mm"),
			});
		}

		return eCommerceTransaction;
	}

	/// <summary>
	/// Gives "Movie|SIAT" for a ticket order with showtimes and at least one concession item, and
	/// "Movie" for one with showtimes but none. It gives "SIAT" for a concession order with items,
	/// and "Undefined" in every other case.
	/// </summary>
	private static string GetTransactionCategory(PurchaseConfirmation confirmation)
	{
		var category = UndefinedTransactionCategory;

		if (confirmation is null)
			return category;

		if (confirmation is TicketConfirmation ticketConfirmation)
		{
			if (ticketConfirmation.Showtimes?.Count > 0)
			{
				// The nullable Sum skips showtimes whose ConcessionItems is null, so counts of
				// null and 2 add up to 2.
				if (ticketConfirmation.Showtimes?.Sum(showtime=> showtime.ConcessionItems?.Count) > 0)
					category = MovieWithSIATTransactionCategory;
				else
					category = MovieTransactionCategory;
			}
		}
		else if (confirmation is ConcessionConfirmation otherConcessionConfirmation)
		{
			if (otherConcessionConfirmation.ConcessionItems?.Count > 0)
				category = SIATOnlyTransactionCategory;
		}

		return category;
	}

	/// <summary>
	/// A quantity of 0 returns 0 rather than dividing by zero. Otherwise the result is an exact
	/// decimal quotient, so 25 for 2 gives 12.5.
	/// </summary>
	private static decimal CalculatePerItemPrice(decimal subTotal, int quantity)
	{
		if (quantity is 0)
			return decimal.Zero;

		return subTotal / quantity;
	}
}
