/*
 * Builds the analytics event data for the ticket, concession and subscription confirmation pages
 * as string-keyed dictionaries whose values are formatted strings or lists of strings. The ticket
 * and concession page builders create empty lists and pass them to the private collectors. The
 * collectors append one entry per ticket or concession item to the price, id, name, variant and
 * type lists at the same time, so the same index in each list describes the same line item. Money
 * is written with two decimals, and each public method returns an empty dictionary when the
 * confirmation it needs is null. Entries go in through SafeAdd, which drops null values, so
 * optional fields such as the theater name do not appear when they are missing.
 */
using Lanrovo.Framework.Enums.Subscriptions;
using Lanrovo.Mobile.Services.Teal;
using Lanrovo.Mobile.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Services.Teal
{
    /// <summary>
    /// Has no fields, so calls share no state and each call builds a new dictionary.
    /// </summary>
    public static class TealiumConfirmationsHelper
    {

        /// <summary>
        /// Appends one entry per concession item to each of the five product lists and raises the
        /// count by one per item, while a null or empty item list changes nothing. A null list
        /// argument is skipped by the null-conditional Add while the other lists still grow, so the
        /// lists stay aligned only when all of them are non-null, as every caller here passes them.
        /// Example: two items with subtotals 4.5 and 6 add "4.50" and "6.00" to prices, add
        /// "concessions" twice to the types and add 2 to the count.
        /// </summary>
        private static void GetConcessionAttributes(List<ConcessionItem> concessionItems, ref List<string> prices, ref List<string> productIds, ref List<string> productNames, ref List<string> productVarientNames, ref List<string> productTypes, ref int concessionItemCount)
        {

            if (concessionItems != null && concessionItems.Count > 0)
            {
                
                foreach (ConcessionItem concessionItem in concessionItems)
                {
                    prices?.Add(concessionItem.ProductSubTotal.ToString("0.00"));
                    productIds?.Add(concessionItem.ProductId.ToString());
                    productNames?.Add(concessionItem.ProductName);
                    productVarientNames?.Add(concessionItem.ProductVariantName);
                    productTypes?.Add("concessions");
                    concessionItemCount++;
                }
            }
        }

        /// <summary>
        /// Records the showtime's movie id and weekday once per showtime, then adds one product
        /// entry per ticket. Every ticket uses the movie id as its product id and the film title as
        /// its name, and its ticket type becomes the variant. Example: a Friday showtime with two
        /// tickets adds one id and "Friday" to the movie and weekday lists, and two entries to each
        /// product list with "movie" as the type.
        /// </summary>
        private static void GetMovieTicketAttributes(ConfirmationShowtime confirmationShowtime, ref List<string> prices, ref List<string> productIds, ref List<string> productNames, ref List<string> productVarientNames, ref List<string> productTypes, ref List<string> movieIds, ref List<string> showtimeDaysOfWeek)
        {
            if (confirmationShowtime != null)
            {
                int? movieId = confirmationShowtime.MovieId;
                movieIds?.Add(confirmationShowtime.MovieId.ToString());
            }          

            if (confirmationShowtime != null)
            {
                DateTime? startTime = confirmationShowtime.StartTime;
                showtimeDaysOfWeek?.Add(confirmationShowtime.StartTime.DayOfWeek.ToString());
            }

            // A null showtime, a null ticket list or an empty ticket list adds no product entries.
            if (confirmationShowtime?.Tickets != null)
            {
                foreach (ConfirmationTicket confirmationTicket in confirmationShowtime?.Tickets)
                {
                    prices?.Add(confirmationTicket.TicketPrice.Value.ToString("0.00"));
                    productIds?.Add(confirmationShowtime.MovieId.ToString());
                    productNames?.Add(confirmationShowtime.Title);
                    productVarientNames?.Add(confirmationTicket.TicketType);
                    productTypes?.Add("movie");
                }
            }
        }

        /// <summary>
        /// Returns a new list of payment types in payment order, leaving out null, empty or
        /// whitespace-only types and keeping duplicates; a null payment list gives an empty list.
        /// Because the result is never null, SafeAdd always writes order_payment_type, even when
        /// the list is empty.
        /// </summary>
        private static List<string> GetPaymentTypes(List<Payment> payments)
        {
            List<string> paymentTypes = new List<string>();
            if (payments != null)
            {
                foreach (Payment payment in payments)
                {
                    if (!string.IsNullOrWhiteSpace(payment.PaymentType))
                    {
                        paymentTypes.Add(payment.PaymentType);
                    }
                }
            }

            return paymentTypes;
        }

        /// <summary>
        /// Returns an empty dictionary unless there is a ticket confirmation holding at least one
        /// showtime. Refunds read their amounts from the PartialRefunds records, while ordinary
        /// orders read them from the confirmation itself. Both paths sum the showtime discounts and
        /// gather product entries showtime by showtime, with that showtime's ticket entries, when
        /// they are included, placed before its concessions.
        /// </summary>
        public static Dictionary<string, object> GetTicketConfirmationPageEvents(TicketConfirmationViewModel ticketConfirmationViewModel, TheaterViewModel theaterViewModel)
        {
            if (ticketConfirmationViewModel?.TicketConfirmation == null || ticketConfirmationViewModel?.TicketConfirmation?.Showtimes == null || ticketConfirmationViewModel.TicketConfirmation.Showtimes.Count == 0) return new Dictionary<string, object>();
            int theaterId = theaterViewModel?.Theater == null ? 0 : theaterViewModel.Theater.Id;
            // Only the first showtime's tickets feed the product quantity, even when later
            // showtimes also hold tickets.
            int ticketsCount = ticketConfirmationViewModel?.TicketConfirmation?.Showtimes?[0]?.Tickets == null ? 0 : ticketConfirmationViewModel.TicketConfirmation.Showtimes[0].Tickets.Count;
            int concessionItemCount = 0;
            decimal discountAmount = 0.0m, orderTotal = 0.0m, conOrderTax = 0.0m, conOrderSubtotal = 0.0m;
            List<string> prices = new List<string>();
            List<string> productIds = new List<string>();
            List<string> productNames = new List<string>();
            List<string> productVarientNames = new List<string>();
            List<string> productTypes = new List<string>();
            List<string> promoCodes = new List<string>();
            DateTime? movieShowtime = null;
            decimal orderShipping = 0.0m;
            List<string> movieIds = new List<string>();
            List<string> showtimeDaysOfWeek = new List<string>();
            // Totals, tax, subtotal and discount are summed over every refund record. When only
            // HasPartialRefund is set, the products are just the refunded concession items; when
            // IsRefund is set, tickets are listed as well.
            if (ticketConfirmationViewModel.HasPartialRefund || ticketConfirmationViewModel.IsRefund)
            {
                // The showtime is taken from the first refund record's first showtime.
                movieShowtime = ticketConfirmationViewModel.PartialRefunds?.FirstOrDefault()?.TicketConfirmation?.Showtimes?.FirstOrDefault()?.StartTime;

                foreach (RefundConfirmationViewModel item in ticketConfirmationViewModel?.PartialRefunds)
                {
                    orderTotal += item.RefundConfirmation.RefundTotal;
                    conOrderTax += item.RefundConfirmation.RefundTax;
                    conOrderSubtotal += item.CalculateSubtotal();
                    orderShipping = item.TicketConfirmation.OnlineFeeSubTotal + item.TicketConfirmation.ConcessionsDeliveryFee;
                    foreach (Coupon coupon in item?.TicketConfirmation?.Coupons)
                    {
                        if (!string.IsNullOrEmpty(coupon?.PromoCode))
                        {
                            promoCodes.Add(coupon.PromoCode);
                        }
                    }

                    foreach (ConfirmationShowtime showTime in item.TicketConfirmation?.Showtimes)
                    {
                        discountAmount += showTime.TotalDiscountAmount;
                        if (ticketConfirmationViewModel.IsRefund)
                        {
                            GetMovieTicketAttributes(showTime, ref prices, ref productIds, ref productNames, ref productVarientNames,
                                    ref productTypes, ref movieIds, ref showtimeDaysOfWeek);
                        }

                        GetConcessionAttributes(showTime.ConcessionItems, ref prices, ref productIds, ref productNames, ref productVarientNames,
                   ref productTypes, ref concessionItemCount);
                    }
                }
            }
            else
            {
                // For an ordinary order, total, tax and fees are taken as recorded on the
                // confirmation, and the subtotal comes from the view model's own calculation.
                orderTotal = ticketConfirmationViewModel.TicketConfirmation.Amount;
                conOrderTax = ticketConfirmationViewModel.TicketConfirmation.Tax;
                conOrderSubtotal = ticketConfirmationViewModel.CalculateSubtotal();
                orderShipping = ticketConfirmationViewModel.TicketConfirmation.OnlineFeeSubTotal + ticketConfirmationViewModel.TicketConfirmation.ConcessionsDeliveryFee;
                // The showtime is read from the view model's Showtimes list rather than from
                // TicketConfirmation.Showtimes, so it can still be null after the early check
                // passed.
                movieShowtime = ticketConfirmationViewModel.Showtimes?.FirstOrDefault()?.Showtime?.StartTime;

                foreach (Coupon coupon in ticketConfirmationViewModel.TicketConfirmation.Coupons)
                {
                    if (!string.IsNullOrEmpty(coupon?.PromoCode))
                    {
                        promoCodes.Add(coupon.PromoCode);
                    }
                }

                foreach (ConfirmationShowtime showTime in ticketConfirmationViewModel.TicketConfirmation.Showtimes)
                {
                    discountAmount += showTime.TotalDiscountAmount;
                    GetMovieTicketAttributes(showTime, ref prices, ref productIds, ref productNames, ref productVarientNames,
                           ref productTypes, ref movieIds, ref showtimeDaysOfWeek);

                    GetConcessionAttributes(showTime.ConcessionItems, ref prices, ref productIds, ref productNames, ref productVarientNames,
                   ref productTypes, ref concessionItemCount);
                }
            }

            // Example: two tickets in the first showtime plus three concession items across all
            // showtimes gives a product_quantity of "5".
            int productQuantity = ticketsCount + concessionItemCount;
            var paymentTypes = GetPaymentTypes(ticketConfirmationViewModel?.TicketConfirmation?.Payments);
            Dictionary<string, object> events = new Dictionary<string, object>();
            // Amounts are written with two decimals, so 12.5 becomes "12.50". Promo codes,
            // showtime, movie ids and weekdays are left out when there is nothing to report, while
            // the product lists are always added, even when they are empty.
            events.SafeAdd("order_discount", discountAmount.ToString("0.00"));
            if (promoCodes.Count > 0)
                events.SafeAdd<List<string>>("order_promo_code", promoCodes);
            if (movieShowtime.HasValue)
                events.SafeAdd("movie_showtime", movieShowtime.Value.ToString("MM/dd/yyyy hh:mm:ss tt"));
            if (movieIds?.Count > 0)
                events.SafeAdd("transaction_movie_ids_array", movieIds);
            if (showtimeDaysOfWeek?.Count > 0)
                events.SafeAdd("showtime_day_of_week", showtimeDaysOfWeek);
            events.SafeAdd("order_total", orderTotal.ToString("0.00"));
            events.SafeAdd("order_tax", conOrderTax.ToString("0.00"));
            events.SafeAdd("order_subtotal", conOrderSubtotal.ToString("0.00"));
            events.SafeAdd("order_shipping", orderShipping.ToString("0.00"));
            events.SafeAdd<List<string>>("product_type", productTypes);
            events.SafeAdd<List<string>>("product_variant", productVarientNames);
            events.SafeAdd("order_platform", "mobile");
            events.SafeAdd("order_currency_code", "USD");
            events.SafeAdd<string>("order_id", ticketConfirmationViewModel?.TicketConfirmation?.Confirmation.ToString());
            events.SafeAdd<List<string>>("product_name", productNames);
            events.SafeAdd<List<string>>("product_id", productIds);
            events.SafeAdd<List<string>>("product_price", prices);
            events.SafeAdd("product_department", "movies");
            events.SafeAdd("product_quantity", productQuantity.ToString());
            // With no theater, theatre_id is still written as "0", while SafeAdd skips name, city
            // and state because they are null.
            events.SafeAdd("theatre_id", theaterId.ToString());
            events.SafeAdd<string>("theatre_name", theaterViewModel?.Theater?.Name);
            events.SafeAdd<string>("theatre_city", theaterViewModel?.Theater?.City);
            events.SafeAdd<string>("theatre_state", theaterViewModel?.Theater?.StateAbbreviation);
            events.SafeAdd<List<string>>("order_payment_type", paymentTypes);

            return events;
        }

        /// <summary>
        /// Builds the data for a concession-only order and returns an empty dictionary when the
        /// view model or its confirmation is null. Unlike the ticket page, the discount is the sum
        /// of subscription savings, shipping is the delivery fee alone, product_quantity counts
        /// concession items only, and no theater city or state is added.
        /// </summary>
        public static Dictionary<string, object> GetConcessionConfirmationPageEvents(ConcessionConfirmationViewModel concessionConfirmationViewModel, TheaterViewModel theaterViewModel)
        {
            if (concessionConfirmationViewModel == null || concessionConfirmationViewModel?.Confirmation == null) return new Dictionary<string, object>();
            int theaterId = theaterViewModel?.Theater == null ? 0 : theaterViewModel.Theater.Id;
            // The count starts at zero and GetConcessionAttributes adds one per item.
            int concessionItemCount = 0;
            // Example: savings of 1.50 and 2.00 give an order_discount of "3.50".
            decimal discountAmount = concessionConfirmationViewModel?.Confirmation == null ? 0.0m : concessionConfirmationViewModel.Confirmation.SubscriptionsSavings.Sum(x => x.Amount);
            List<string> prices = new List<string>();
            List<string> productIds = new List<string>();
            List<string> productNames = new List<string>();
            List<string> productVarientNames = new List<string>();
            List<string> productTypes = new List<string>();
            List<string> promoCodes = new List<string>();
            // The concession order's own start time supplies movie_showtime when it has a value.
            DateTime? movieShowtime = concessionConfirmationViewModel.Confirmation?.StartTime;
            GetConcessionAttributes(concessionConfirmationViewModel.Confirmation.ConcessionItems, ref prices, ref productIds, ref productNames, ref productVarientNames,
                 ref productTypes, ref concessionItemCount);
            var paymentTypes = GetPaymentTypes(concessionConfirmationViewModel?.Confirmation?.Payments);
            foreach (Coupon coupon in concessionConfirmationViewModel?.Confirmation?.Coupons)
            {
                if (!string.IsNullOrEmpty(coupon?.PromoCode))
                {
                    promoCodes.Add(coupon.PromoCode);
                }
            }
            decimal conOrderSubtotal = concessionConfirmationViewModel.CalculateSubtotal();

            Dictionary<string, object> events = new Dictionary<string, object>();
            events.SafeAdd("order_platform", "mobile");
            events.SafeAdd("order_currency_code", "USD");
            events.SafeAdd<string>("order_id", concessionConfirmationViewModel?.Confirmation?.Confirmation.ToString());
            if (promoCodes.Count > 0)
                events.SafeAdd<List<string>>("order_promo_code", promoCodes);
            if (movieShowtime.HasValue)
                events.SafeAdd("movie_showtime", movieShowtime.Value.ToString("MM/dd/yyyy hh:mm:ss tt"));
            events.SafeAdd("order_total", concessionConfirmationViewModel?.Confirmation?.Amount.ToString("0.00"));
            events.SafeAdd("order_tax", concessionConfirmationViewModel?.Confirmation?.Tax.ToString("0.00"));
            events.SafeAdd("order_subtotal", conOrderSubtotal.ToString("0.00"));
            events.SafeAdd("order_shipping", concessionConfirmationViewModel?.Confirmation?.ConcessionsDeliveryFee.ToString("0.00"));
            events.SafeAdd<List<string>>("product_type", productTypes);
            events.SafeAdd<List<string>>("product_variant", productVarientNames);
            events.SafeAdd<List<string>>("product_name", productNames);
            events.SafeAdd<List<string>>("product_id", productIds);
            events.SafeAdd<List<string>>("product_price", prices);
            events.SafeAdd("order_discount", discountAmount.ToString("0.00"));
            events.SafeAdd("product_department", "movies");
            events.SafeAdd("product_quantity", concessionItemCount.ToString());
            events.SafeAdd("theatre_id", theaterId.ToString());
            events.SafeAdd<string>("theatre_name", theaterViewModel?.Theater?.Name);
            events.SafeAdd<List<string>>("order_payment_type", paymentTypes);

            return events;
        }

        /// <summary>
        /// Builds the data for a membership purchase and returns an empty dictionary when the
        /// confirmation is null. Unlike the other pages it also sets page_name and page_type.
        /// Several single values (promo code, discount, product id, quantity and type) are wrapped
        /// in one-element lists.
        /// </summary>
        public static Dictionary<string, object> GetSubscriptionsConfirmationPageEvents(SubscriptionConfirmation subscriptionConfirmation)
        {
            Dictionary<string, object> events = new Dictionary<string, object>();
            if (subscriptionConfirmation == null) return events;
            var paymentTypes = GetPaymentTypes(subscriptionConfirmation?.Payments);
            // The subtotal is the total minus tax, so an Amount of 10.70 with 0.70 tax gives
            // "10.00".
            decimal orderSubtotalAmount = subscriptionConfirmation.Amount - subscriptionConfirmation.Tax;
            events.SafeAdd("order_platform", "mobile");
            events.SafeAdd("order_currency_code", "USD");
            events.SafeAdd<string>("order_id", subscriptionConfirmation?.Confirmation.ToString());
            events.SafeAdd<string>("order_merchandise_total", subscriptionConfirmation?.MembershipPrice.ToString("0.00"));
            events.SafeAdd<string>("order_total", subscriptionConfirmation?.Amount.ToString("0.00"));
            events.SafeAdd<string>("order_tax", subscriptionConfirmation?.Tax.ToString("0.00"));
            events.SafeAdd<string>("order_subtotal", orderSubtotalAmount.ToString("0.00"));
            events.SafeAdd<List<string>>("order_payment_type", paymentTypes);
            // The list itself is never null, so SafeAdd always writes order_promo_code, whatever
            // PromoCode holds.
            events.SafeAdd<List<string>>("order_promo_code", new List<string>() { subscriptionConfirmation?.PromoCode });
            events.SafeAdd<List<string>>("order_discount", new List<string>() { subscriptionConfirmation?.PromoDiscountAmount.ToString("0.00") });
            events.SafeAdd<string>("product_name", subscriptionConfirmation?.ProductName);
            events.SafeAdd<string>("product_price", subscriptionConfirmation?.MembershipPrice.ToString("0.00"));
            events.SafeAdd("product_department", "movie club");
            events.SafeAdd<List<string>>("product_id", new List<string>() { subscriptionConfirmation?.ProductId.ToString() });
            events.SafeAdd<List<string>>("product_quantity", new List<string>() { "1" });
            events.SafeAdd<List<string>>("product_type", new List<string>() { "movie club" });
            events.SafeAdd("page_name", "purchase confirmation");
            events.SafeAdd("page_type", "order");

            // Only the two club plan types get a product_variant, "monthly" or "annual"; any other
            // plan type leaves the key out.
            switch (subscriptionConfirmation.PlanType)
            {
                case PlanType.MovieClub:
                    events.SafeAdd<List<string>>("product_variant", new List<string>() { "monthly" });
                    break;
                case PlanType.MovieClubAnnual:
                    events.SafeAdd<List<string>>("product_variant", new List<string>() { "annual" });
                    break;
            }

            return events;
        }
    }
}
