/*
 * Maps confirmation data from the API models into the mobile view models and mini summaries, and
 * builds the display strings those summaries show. Concession lines are first merged by
 * ToViewModels. They are then reduced by the refunds recorded on the confirmation through
 * AdjustTicketConcessions, AdjustSIATConcessions or CreateAdjustedShowtimeConcessions, each of
 * which shares out refunded quantities line by line with TakeRefunded. The list overloads keep
 * items whose start time falls inside an inclusive start and end cut-off and sort them by start
 * time with the private comparers. The Combine methods interleave showtime and concession
 * confirmations into one list of objects matched on ShowTimeId. No state is kept between calls,
 * and ExcludeRefunds changes the list it is given.
 */
using System.Text;
using Lanrovo.Framework.Enums.Subscriptions;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Extensions;

public static class ConfirmationExtensions
{
    /// <summary>
    /// create confirmation ticket view model
    /// </summary>
    /// <param name="ticket"></param>
    /// <param name="isVr"></param>
    /// <returns></returns>
    public static ConfirmationTicketViewModel ToViewModel(this ConfirmationTicket ticket, bool isVr)
    {
        // The VR flag comes from the owning showtime, so every ticket line of one showtime carries
        // the same IsVr value when mapped by the showtime ToViewModel below.
        return new ConfirmationTicketViewModel { Ticket = ticket, IsVr = isVr };
    }

    /// <summary>
    /// create confirmation showtime view model
    /// </summary>
    /// <param name="showtime"></param>
    /// <param name="ticketConfirmation"></param>
    /// <param name="supressDiscount"></param>
    /// <param name="theater"></param>
    /// <returns></returns>
    public static ConfirmationShowtimeViewModel ToViewModel(this ConfirmationShowtime showtime, TicketConfirmation ticketConfirmation, bool supressDiscount, BasicTheater theater = null)
    {
        // Theater is taken from ticketConfirmation. The discount flag goes to the view model
        // constructor, while the showtime's Discount and TotalDiscountAmount are copied as they
        // are.
        var vm = new ConfirmationShowtimeViewModel(supressDiscount)
        {
            Showtime = showtime,
            Discount = showtime.Discount,
            TotalDiscountAmount = showtime.TotalDiscountAmount,
            Theater = ticketConfirmation.Theater,
            PennyTransactionId = ticketConfirmation.PennyTransactionId,
            IsRefunded = ticketConfirmation.IsRefund,
            TicketConfirmation = ticketConfirmation,
        };

        // create ticket lines
        vm.Tickets.AddRange(showtime.Tickets.Select(x => x.ToViewModel(showtime.IsVr)));
        // At most the first four print attributes, in their given order, become print type view
        // models.
        vm.PrintTypes.AddRange(showtime.PrintAttributes.Take(4).ToList().ToPrintTypeViewModels().AsEnumerable());

        // OriginalConcessionItems holds the purchased lines after ToViewModels merges identical
        // ones, with no refund applied.
        vm.OriginalConcessionItems.AddRange(showtime.ConcessionItems.ToViewModels());

        // With refunds, the adjusted list is computed from the merged originals for this
        // showtime's id only, so refunds of other showtimes on the same order leave these lines
        // alone. Without refunds, ToViewModels is called a second time, so the adjusted list holds
        // its own item objects rather than the ones in OriginalConcessionItems.
        if (ticketConfirmation.Refunds.Count > 0)
        {
            vm.AdjustedConcessionItems.AddRange(AdjustTicketConcessions(vm.Showtime.ShowTimeId, ticketConfirmation.Refunds, vm.OriginalConcessionItems.ToList()));
        }
        else
        {
            vm.AdjustedConcessionItems.AddRange(showtime.ConcessionItems.ToViewModels());
        }

        // A pickup time is set only while some concession remains. If every concession line has
        // been refunded to zero, the adjusted list is empty and ConcessionsPickupTime stays unset.
        if (vm.AdjustedConcessionItems.Count > 0)
        {
            vm.ConcessionsPickupTime = ticketConfirmation.PickupTime;
        }

        return vm;

    }

    /// <summary>
    /// create showtime view models from ticketconfirmation
    /// </summary>
    /// <param name="confirm"></param>
    /// <param name="suppressDiscount"></param>
    /// <returns></returns>
    public static List<ConfirmationShowtimeViewModel> ToShowtimeViewModels(this TicketConfirmation confirm, bool suppressDiscount = false)
    {
        var list = new List<ConfirmationShowtimeViewModel>();
        // Each showtime becomes its own view model, all built against the same confirmation and in
        // the order of confirm.Showtimes. A confirmation with no showtimes gives an empty list.
        foreach (var showtime in confirm.Showtimes)
        {
            var vm = showtime.ToViewModel(confirm, suppressDiscount);
            list.Add(vm);

        }

        return list;
    }

    /// <summary>
    /// create showtime viewmodels from ticketconfirmations
    /// </summary>
    /// <param name="purchases"></param>
    /// <param name="startCutOff"></param>
    /// <param name="endCutOff"></param>
    /// <returns></returns>
    public static List<ConfirmationShowtimeViewModel> ToShowtimeViewModels(this List<TicketConfirmation> purchases, DateTime startCutOff, DateTime endCutOff)
    {
        var list = new List<ConfirmationShowtimeViewModel>();
        foreach (var purchase in purchases)
        {
            // Discounts are always suppressed here, because true is passed for every purchase.
            var showtimes = purchase.ToShowtimeViewModels(true);
            // Both cut-offs are inclusive, so a showtime that starts exactly at startCutOff or at
            // endCutOff is kept.
            list.AddRange(showtimes.Where(cs => startCutOff <= cs.Showtime.StartTime && cs.Showtime.StartTime <= endCutOff));
        }
        // Sorting is ascending by start time across all purchases, so the purchase a showtime came
        // from no longer decides its position. List.Sort is not stable, so showtimes with equal
        // start times may come out in any order.
        list.Sort(CompareShowtimes);
        return list;
    }

    private static int CompareShowtimes(ConfirmationShowtimeViewModel x, ConfirmationShowtimeViewModel y)
    {
        // Ascending order: a negative result puts x first when it starts earlier.
        return x.Showtime.StartTime.CompareTo(y.Showtime.StartTime);
    }

    /// <summary>
    /// create concession item view model
    /// </summary>
    /// <param name="concessionItem"></param>
    /// <returns></returns>
    public static ConfirmationConcessionItemViewModel ToViewModel(this ConcessionItem concessionItem)
    {
        // Only sets ConcessionItem. Merging and refund math happen in ToViewModels and the adjust
        // methods.
        return new ConfirmationConcessionItemViewModel
        {
            ConcessionItem = concessionItem
        };
    }

    /// <summary>
    /// create concession item view model list
    /// </summary>
    /// <param name="concessionItems"></param>
    /// <returns></returns>
    public static IEnumerable<ConfirmationConcessionItemViewModel> ToViewModels(this List<ConcessionItem> concessionItems)
    {
        var concessionsVms = new List<ConfirmationConcessionItemViewModel>();
        // A null or empty list returns an empty list, never null, so callers can AddRange the
        // result directly.
        if (concessionItems is null || concessionItems.Count <= 0)
        {
            return concessionsVms;
        }

        // Lines merge only when all six key fields match, quantity and subtotal included, and the
        // merged line sums those two fields. For example, two Large Popcorn lines each with
        // quantity 1 and subtotal 5 become one line with quantity 2 and subtotal 10. A line with
        // quantity 2 stays apart from one with quantity 1. ProductId is not in the key and is not
        // set on the merged item. The OrderBy sets the output order, because GroupBy keeps the
        // order of first appearance.
        var groupedConcessionItems = concessionItems
            .OrderBy(t => t.ProductVariantName)
            .GroupBy(t => new
            {
                t.ProductVariantName,
                t.ProductName,
                t.Quantity,
                t.ProductSubTotal,
                t.ConcessionItemImageUrl,
                t.IngredientNote
            })
            .Select(grp => new ConcessionItem
            {
                ProductVariantName = grp.Key.ProductVariantName,
                ProductName = grp.Key.ProductName,
                ProductSubTotal = grp.Sum(t => t.ProductSubTotal),
                Quantity = grp.Sum(t => t.Quantity),
                ConcessionItemImageUrl = grp.Key.ConcessionItemImageUrl,
                IngredientNote = grp.Key.IngredientNote
            }).ToList();

        // Each merged item is wrapped in its own view model, in the variant-name order set above.
        foreach (var concessionItem in groupedConcessionItems)
        {
            concessionsVms.Add(concessionItem.ToViewModel());
        }

        return concessionsVms;
    }

    /// <summary>
    /// Use the amount of items that were refunded to create a list of concessions that wasn't refunded
    /// </summary>
    /// <param name="refunds"></param>
    /// <param name="originalConcessions"></param>
    /// <returns></returns>
    public static List<ConfirmationConcessionItemViewModel> AdjustTicketConcessions(int showtimeId, List<RefundConfirmation> refunds, List<ConfirmationConcessionItemViewModel> originalConcessions)
    {
        // Each original line is wrapped in a new view model before the quantities are reduced, and
        // the reduction below writes through item.ConcessionItem.
        var adjustedConcessions = originalConcessions.Select(i => new ConfirmationConcessionItemViewModel(i.ConcessionItem)).ToList();

        // Refunds are applied in the order given. Each refunded concession starts its own
        // remaining count in refunded, and TakeRefunded lowers that count as matching lines absorb
        // it.
        foreach (var refund in refunds)
        {
            //    adjust consession items for showtimes 
            foreach (var show in refund.Showtimes)
            {
                if (show.ShowTimeId == showtimeId)
                {
                    foreach (var cons in show.ConcessionItems)
                    {
                        // Worked example: a refund of 3 Large Popcorn against two matching lines
                        // of quantity 2 takes 2 from the first line, leaving 0 with refunded 1. It
                        // then takes 1 from the second line, leaving 1 with refunded 0. Whatever
                        // is still in refunded after the last matching line is not applied
                        // anywhere.
                        int refunded = cons.Quantity;
                        foreach (var item in adjustedConcessions)
                        {
                            // An item with a variant name is matched on the variant name;
                            // otherwise it is matched on the product name. The refunded quantity is
                            // shared out over the matching entries in turn, and only refunds for
                            // the given showtime count.
                            if (!string.IsNullOrEmpty(item.ConcessionItem.ProductVariantName))
                            {
                                if (item.ConcessionItem.ProductVariantName == cons.ProductVariantName)
                                {
                                    item.ConcessionItem.Quantity = item.ConcessionItem.Quantity - TakeRefunded(ref refunded, item.ConcessionItem.Quantity);
                                }
                            }
                            else
                            {
                                if (item.ConcessionItem.ProductName == cons.ProductName)
                                {
                                    item.ConcessionItem.Quantity = item.ConcessionItem.Quantity - TakeRefunded(ref refunded, item.ConcessionItem.Quantity);
                                }
                            }
                        }
                    }
                }
            }
        }

        // Lines reduced to zero are dropped, so a fully refunded product disappears from the
        // adjusted list instead of showing a quantity of 0.
        return adjustedConcessions.Where(x => x.ConcessionItem.Quantity > 0).ToList();

    }

    /// <summary>
    /// Use the amount of items that were refunded to create a list of concessions that wasn't refunded
    /// </summary>
    /// <param name="refunds"></param>
    /// <param name="originalConcessions"></param>
    /// <returns></returns>
    public static List<ConfirmationConcessionItemViewModel> AdjustSIATConcessions(List<RefundConfirmation> refunds, List<ConfirmationConcessionItemViewModel> originalConcessions)
    {
        // Same line-by-line reduction as AdjustTicketConcessions, but every concession of every
        // refund counts, with no showtime filter.
        var adjustedConcessions = originalConcessions.Select(i => new ConfirmationConcessionItemViewModel(i.ConcessionItem)).ToList();

        // createn a list of concession items that where refunded and update the concession item properties
        foreach (var refund in refunds)
        {
            foreach (var refundConsessions in refund.ConcessionItems)
            {
                // refunded is reset for each refund line, so two refunds of the same product each
                // reduce the remaining lines on their own, one after the other.
                int refunded = refundConsessions.Quantity;
                foreach (var originalItem in adjustedConcessions)
                {
                    if (!string.IsNullOrEmpty(originalItem.ConcessionItem.ProductVariantName))
                    {
                        if (originalItem.ConcessionItem.ProductVariantName == refundConsessions.ProductVariantName)
                        {
                            originalItem.ConcessionItem.Quantity =
                                originalItem.ConcessionItem.Quantity - TakeRefunded(ref refunded, originalItem.ConcessionItem.Quantity);
                        }
                    }
                    else
                    {
                        if (originalItem.ConcessionItem.ProductName == refundConsessions.ProductName)
                        {
                            originalItem.ConcessionItem.Quantity =
                                originalItem.ConcessionItem.Quantity - TakeRefunded(ref refunded, originalItem.ConcessionItem.Quantity);
                        }
                    }
                }
            }
        }
        // return only concession items witn quantity after computing refunds
        return adjustedConcessions.Where(x => x.ConcessionItem.Quantity > 0).ToList();
    }

    /// <summary>
    /// The part of a refunded quantity that one order line of the product gives up: the line's
    /// quantity at most, so that lines of one product with different quantities share the refund.
    /// </summary>
    private static int TakeRefunded(ref int refunded, int quantity)
    {
        // refunded is passed by ref so the caller's remaining count carries from one line to the
        // next. Example: refunded 5 with quantity 2 gives taken 2 and leaves refunded 3. Refunded
        // 1 with quantity 4 gives taken 1 and leaves refunded 0. Once refunded is zero, later
        // calls take nothing.
        int taken = Math.Min(refunded, quantity);
        refunded -= taken;
        return taken;
    }

    public static List<ConcessionItem> CreateAdjustedShowtimeConcessions(int showtimeId, TicketConfirmation ticketConfirmation, List<ConcessionItem> originalConcessions)
    {
        // This creates a new list of copied items, so the quantity subtraction below does not
        // change the items that were passed in.
        var adjustedConcessions = originalConcessions.Select(i => new ConcessionItem
        {
            ProductVariantName = i.ProductVariantName,
            ProductName = i.ProductName,
            ProductId = i.ProductId,
            ProductSubTotal = i.ProductSubTotal,
            Quantity = i.Quantity,
            ConcessionItemImageUrl = i.ConcessionItemImageUrl,
            IngredientNote = i.IngredientNote
        }).ToList();

        // Same showtime-filtered reduction as AdjustTicketConcessions, but on plain ConcessionItem
        // objects rather than view models, and over the unmerged lines passed in. A refund is
        // therefore shared out over the individual purchase lines.
        foreach (var refund in ticketConfirmation.Refunds)
        {
            //    adjust consession items for showtimes
            foreach (var show in refund.Showtimes)
            {
                if (show.ShowTimeId == showtimeId)
                {
                    foreach (var cons in show.ConcessionItems)
                    {
                        int refunded = cons.Quantity;
                        foreach (var item in adjustedConcessions)
                        {
                            if (!string.IsNullOrEmpty(item.ProductVariantName))
                            {
                                if (item.ProductVariantName == cons.ProductVariantName)
                                {
                                    item.Quantity = item.Quantity - TakeRefunded(ref refunded, item.Quantity);
                                }
                            }
                            else
                            {
                                if (item.ProductName == cons.ProductName)
                                {
                                    item.Quantity = item.Quantity - TakeRefunded(ref refunded, item.Quantity);
                                }
                            }
                        }
                    }
                }
            }
        }

        // Unlike the other adjust methods, this does not filter, so zero quantities remain.
        // ConcessionsString drops them before it groups and sums by product name.
        return adjustedConcessions;
    }

    /// <summary>
    /// Use the amount of items that were refunded to create a list of concessions that wasn't refunded
    /// </summary>
    /// <param name="concessionConfirmation"></param>
    /// <returns></returns>
    public static List<ConcessionItem> AdjustSIATConcessions(this ConcessionConfirmation concessionConfirmation)
    {
        // Each of the confirmation's own items is copied first, so its ConcessionItems keep their
        // purchased quantities. The same TakeRefunded sharing as the list overload then applies to
        // all of the confirmation's refunds, with no showtime filter.
        var adjustedConcessions = concessionConfirmation.ConcessionItems.Select(i => new ConcessionItem
        {
            ProductVariantName = i.ProductVariantName,
            ProductName = i.ProductName,
            ProductId = i.ProductId,
            ProductSubTotal = i.ProductSubTotal,
            Quantity = i.Quantity,
            ConcessionItemImageUrl = i.ConcessionItemImageUrl,
            IngredientNote = i.IngredientNote
        }).ToList();

        // createn a list of concession items that where refunded and update the concession item properties
        foreach (var refund in concessionConfirmation.Refunds)
        {
            foreach (var refundConcessions in refund.ConcessionItems)
            {
                // The count starts from this refund line's quantity and is consumed across
                // matching items in list order.
                int refunded = refundConcessions.Quantity;
                foreach (var originalItem in adjustedConcessions)
                {
                    if (!string.IsNullOrEmpty(originalItem.ProductVariantName))
                    {
                        if (originalItem.ProductVariantName == refundConcessions.ProductVariantName)
                        {
                            originalItem.Quantity = originalItem.Quantity - TakeRefunded(ref refunded, originalItem.Quantity);
                        }
                    }
                    else
                    {
                        if (originalItem.ProductName == refundConcessions.ProductName)
                        {
                            originalItem.Quantity = originalItem.Quantity - TakeRefunded(ref refunded, originalItem.Quantity);
                        }
                    }
                }
            }
        }

        // return only concession items with quantity after computing refunds
        return adjustedConcessions.Where(x => x.Quantity > 0).ToList();

    }

    /// <summary>
    /// create a refund confirmation viewmodel for ticket
    /// </summary>
    /// <param name="refund"></param>
    /// <param name="ticketConfirmation"></param>
    /// <param name="supressDiscount"></param>
    /// <param name="theater"></param>
    /// <returns></returns>
    public static RefundConfirmationViewModel ToViewModel(this RefundConfirmation refund, TicketConfirmation ticketConfirmation, bool supressDiscount, BasicTheater theater = null)
    {
        // Each refunded showtime goes through the showtime ToViewModel with the parent
        // confirmation rather than the refund. Its adjusted concessions are therefore the refunded
        // showtime's lines reduced by all of the parent's refunds for that showtime id.
        var vm = new RefundConfirmationViewModel(refund, RefundConfirmationViewModel.RefundType.TicketConfirmation)
        {
            TicketConfirmation = ticketConfirmation
        };

        vm.Showtimes.AddRange(refund.Showtimes.Select(x => x.ToViewModel(ticketConfirmation, supressDiscount, ticketConfirmation.Theater)));
        return vm;
    }

    /// <summary>
    /// create a refund confirmation viewmodel for concession
    /// </summary>
    /// <param name="refund"></param>
    /// <param name="concessionConfirmation"></param>
    /// <param name="theater"></param>
    /// <returns></returns>
    public static RefundConfirmationViewModel ToViewModel(this RefundConfirmation refund, ConcessionConfirmation concessionConfirmation, BasicTheater theater = null)
    {
        var vm = new RefundConfirmationViewModel(refund, RefundConfirmationViewModel.RefundType.ConcessionConfirmation)
        {
            ConcessionConfirmation = concessionConfirmation
        };
        // Refunded concession lines are wrapped one by one without ToViewModels, so identical
        // lines are not merged in the refund view.
        vm.ConcessionItems.AddRange(refund.ConcessionItems.Select(x => x.ToViewModel()));
        return vm;
    }

    /// <summary>
    /// create a list of ticket view models from confirmation showtime view models
    /// </summary>
    public static List<MovieTicketViewModel> ToTicketViewModels(this List<ConfirmationShowtimeMiniViewModel> confirmationShowtimeMiniViewModels)
    {

        // The list is sized to the input count up front, and each mini view model becomes one
        // ticket view model, in input order.
        var acc = new List<MovieTicketViewModel>(confirmationShowtimeMiniViewModels.Count);
        foreach (var confirmationShowtimeMiniViewModel in confirmationShowtimeMiniViewModels)
        {
            acc.Add(confirmationShowtimeMiniViewModel.ToTicketViewModel());
        }

        return acc;
    }

    public static MovieTicketViewModel ToTicketViewModel(this ConfirmationShowtimeMiniViewModel confirmationShowtimeMiniViewModel)
    {
        // The view model is built with its parameterless constructor and then filled through
        // Prepare. Prepare receives the confirmation number, the showtime id and the mini view
        // model itself.
        var vm = new MovieTicketViewModel();
        var p = new MovieTicketViewModel.Parameter
        {
            ConfirmationNumber = confirmationShowtimeMiniViewModel.Confirmation,
            ConfirmationShowtimeMiniViewModel = confirmationShowtimeMiniViewModel,
            ShowtimeId = confirmationShowtimeMiniViewModel.ShowTimeId
        };

        vm.Prepare(p);

        return vm;
    }

    public static ConcessionTicketViewModel ToConcessionTicketViewModel(this ConfirmationShowtimeMiniViewModel confirmationShowtimeMiniViewModel)
    {
        // Same pattern as ToTicketViewModel, but the parameter carries the order number instead of
        // the showtime id.
        var vm = new ConcessionTicketViewModel();
        var p = new ConcessionTicketViewModel.Parameter
        {
            ConfirmationNumber = confirmationShowtimeMiniViewModel.Confirmation,
            OrderNumber = confirmationShowtimeMiniViewModel.OrderNumber,
            ConfirmationShowtimeMiniViewModel = confirmationShowtimeMiniViewModel
        };

        vm.Prepare(p);

        return vm;
    }

    /// <summary>
    /// create a list of ConcessionTicketViewModel from concessionConfirmationMiniViewModel
    /// </summary>
    public static List<ConcessionTicketViewModel> ToConcessionViewModel(this List<ConcessionConfirmationMiniViewModel> concessionConfirmationMiniViewModels)
    {
        // Each concession mini is prepared the same way as the single-item ToConcessionViewModel
        // below, filling ConcessionsConfirmationMiniViewModel rather than the showtime slot. The
        // input order is kept.
        var acc = new List<ConcessionTicketViewModel>();
        foreach (var concessionConfirmationMiniViewModel in concessionConfirmationMiniViewModels)
        {
            ConcessionTicketViewModel vm = null;

            vm = new ConcessionTicketViewModel();
            var p = new ConcessionTicketViewModel.Parameter
            {
                ConfirmationNumber = concessionConfirmationMiniViewModel.Confirmation,
                OrderNumber = concessionConfirmationMiniViewModel.OrderNumber,
                ConcessionsConfirmationMiniViewModel = concessionConfirmationMiniViewModel
            };

            vm.Prepare(p);
            acc.Add(vm);
        }

        return acc;
    }

    public static ConcessionTicketViewModel ToConcessionViewModel(this ConcessionConfirmationMiniViewModel concessionConfirmationMiniViewModel)
    {
        // Single-item form of the list overload above, filling the same three parameter fields.
        var vm = new ConcessionTicketViewModel();
        var p = new ConcessionTicketViewModel.Parameter
        {
            ConfirmationNumber = concessionConfirmationMiniViewModel.Confirmation,
            OrderNumber = concessionConfirmationMiniViewModel.OrderNumber,
            ConcessionsConfirmationMiniViewModel = concessionConfirmationMiniViewModel
        };

        vm.Prepare(p);

        return vm;
    }

    /// <summary>
    ///  create a list of ConfirmationShowtimeMiniViewModel from TicketConfirmationMini
    /// </summary>

    public static List<ConfirmationShowtimeMiniViewModel> ToShowtimeMiniViewModels(this TicketConfirmationMini ticketConfirmationMini)
    {
        // Each view model is built from one showtime mini and the same parent mini, in
        // ShowtimeMinis order. No cut-off or sort is applied here.
        var showtimes = new List<ConfirmationShowtimeMiniViewModel>();
        foreach (var showtimeMini in ticketConfirmationMini.ShowtimeMinis)
        {
            showtimes.Add(new ConfirmationShowtimeMiniViewModel(showtimeMini, ticketConfirmationMini));
        }

        return showtimes;
    }

    /// <summary>
    /// create a list of ConfirmationShowtimeMiniViewModel from TicketConfirmation
    /// </summary>
    /// <param name="ticketConfirmation"></param>
    /// <returns></returns>
    public static List<ConfirmationShowtimeMiniViewModel> ToShowtimeMiniViewModels(this TicketConfirmation ticketConfirmation)
    {
        var showtimes = new List<ConfirmationShowtimeMiniViewModel>();
        // One parent mini is built and passed to every showtime view model. It sets no
        // FulFillmentTypeId, and the showtime minis below set no Genre or ConcessionImageUrl,
        // whereas ToTicketConfirmationMini and ToConfirmationShowtimeMini do set them.
        var ticketConfirmationMini = new TicketConfirmationMini
        {
            Confirmation = ticketConfirmation.Confirmation,
            Email = ticketConfirmation.Email,
            IsRefund = ticketConfirmation.IsRefund,
            TheaterName = ticketConfirmation.Theater.Name,
            TheaterId = ticketConfirmation.Theater.Id,
            IsConcessionsEnabled = ticketConfirmation.Theater.IsConcessionsEnabled,
            OrderNumber = ticketConfirmation.OrderNumber,
            PickupTime = ticketConfirmation.PickupTime,
            PennyTransactionId = ticketConfirmation.PennyTransactionId
        };

        // count holds the ticket total of the current showtime: the sum of each ticket line's
        // Quantity, or 0 when there are no tickets. It is reset after each showtime so that a
        // showtime without tickets does not inherit the previous total.
        var count = 0;
        foreach (var showtime in ticketConfirmation.Showtimes)
        {
            if (showtime?.Tickets != null && showtime.Tickets.Count > 0)
            {
                count = showtime.Tickets.Sum(ticket => ticket.Quantity);
            }

            // ConcessionsString receives the whole confirmation so that its refunds for this
            // showtime id can be subtracted. SeatsString follows the rules in CreateSeatsString.
            var showtimeMini = new ConfirmationShowtimeMini
            {
                Title = showtime.Title,
                StartTime = showtime.StartTime,
                PrintType = showtime.PrintType,
                IsVr = showtime.IsVr,
                VrArrivalTimeShort = showtime.VrArrivalTimeShort,
                MovieImageUrl = showtime.MovieImageUrl,
                MovieId = showtime.MovieId,
                AuditoriumName = showtime.AuditoriumName,
                ConcessionFulfillmentMessage = showtime.ConcessionFulfillmentMessage,
                ConcessionDeliveryMessage = showtime.ConcessionDeliveryMessage,
                ShowTimeId = showtime.ShowTimeId,
                LinkedShowTimeId = showtime.LinkedShowTimeId,

                TotalTickets = count,
                ConcessionsString = showtime.ConcessionsString(ticketConfirmation),
                SeatsString = showtime.CreateSeatsString()
            };

            showtimes.Add(new ConfirmationShowtimeMiniViewModel(showtimeMini, ticketConfirmationMini));
            count = 0;
        }
        return showtimes;
    }


    public static List<ConfirmationShowtimeMiniViewModel> ToShowtimeMiniViewModels(this List<TicketConfirmation> ticketConfirmations, DateTime startCutOff, DateTime endCutOff)
    {
        var list = new List<ConfirmationShowtimeMiniViewModel>();
        foreach (var ticketConfirmation in ticketConfirmations)
        {
            var showtimes = ticketConfirmation.ToShowtimeMiniViewModels();
            // Each confirmation's showtimes are filtered with inclusive cut-offs, and then all of
            // them are sorted ascending by start time.
            list.AddRange(showtimes.Where(cs => startCutOff <= cs.StartTime && cs.StartTime <= endCutOff));
        }
        list.Sort(CompareShowtimeMinis);
        return list;
    }

    public static List<ConfirmationShowtimeMiniViewModel> ToShowtimeMiniViewModels(this List<TicketConfirmationMini> ticketConfirmationMinis, DateTime startCutOff, DateTime endCutOff)
    {
        var list = new List<ConfirmationShowtimeMiniViewModel>();
        foreach (var ticketConfirmationMini in ticketConfirmationMinis)
        {
            var showtimes = ticketConfirmationMini.ToShowtimeMiniViewModels();
            // Same filter and sort as the TicketConfirmation overload. It starts from minis that
            // already carry their showtime minis, so no concession or seat string is rebuilt here.
            list.AddRange(showtimes.Where(cs => startCutOff <= cs.StartTime && cs.StartTime <= endCutOff));
        }

        list.Sort(CompareShowtimeMinis);
        return list;
    }

    /// <summary>
    /// Transorm API response (ticket confirmation) to a view model
    /// </summary>
    /// <param name="confirmation"></param>
    /// <param name="supressDiscount"></param>
    public static TicketConfirmationViewModel ToViewModel(this TicketConfirmation confirmation, bool supressDiscount = false)
    {
        var viewModel = new TicketConfirmationViewModel { PurchaseConfirmation = confirmation };

        // A null confirmation still yields a view model, with nothing added to Showtimes or
        // PartialRefunds, and SetQrCodeDirections still runs.
        if (confirmation is not null)
        {
            // Each showtime and each refund goes through the overloads above with the same
            // discount flag.
            viewModel.Showtimes.AddRange(confirmation.Showtimes.Select(x => x.ToViewModel(confirmation, supressDiscount, viewModel.TicketConfirmation.Theater)));
            viewModel.PartialRefunds.AddRange(confirmation.Refunds.Select(x => x.ToViewModel(confirmation, supressDiscount, viewModel.TicketConfirmation.Theater)));
        }

        viewModel.SetQrCodeDirections();

        return viewModel;
    }

    /// <summary>
    /// create subscription confirmation view model
    /// </summary>
    /// <param name="confirmation"></param>
    /// <returns></returns>
    public static SubscriptionConfirmationViewModel ToViewModel(this SubscriptionConfirmation confirmation)
    {
        // Unlike the other view models here, this one is resolved through ServiceHelper rather
        // than constructed with new, and is then given the confirmation.
        var viewModel = ServiceHelper.GetService<SubscriptionConfirmationViewModel>();
        viewModel.PurchaseConfirmation = confirmation;

        return viewModel;
    }

    /// <summary>
    /// create concession confirmation view model
    /// </summary>
    /// <param name="confirmation"></param>
    /// <returns></returns>
    public static ConcessionConfirmationViewModel ToViewModel(this ConcessionConfirmation confirmation)
    {
        var viewModel = new ConcessionConfirmationViewModel { PurchaseConfirmation = confirmation };
        // The originals are the merged purchase lines. With no refunds, the adjusted list is a
        // second ToViewModels result with its own item objects.
        viewModel.OriginalConcessionItems.AddRange(confirmation.ConcessionItems.ToViewModels());

        if (viewModel.Confirmation.Refunds.Count > 0)
        {
            // Refunds are read back through viewModel.Confirmation and applied with no showtime
            // filter, because the whole confirmation is concessions.
            viewModel.AdjustedConcessionItems.AddRange(AdjustSIATConcessions(viewModel.Confirmation.Refunds, viewModel.OriginalConcessionItems.ToList()));
        }
        else
        {
            viewModel.AdjustedConcessionItems.AddRange(confirmation.ConcessionItems.ToViewModels());
        }

        // Each refund becomes a concession refund view model that lists its refunded lines
        // unmerged.
        viewModel.PartialRefunds.AddRange(confirmation.Refunds.Select(x => x.ToViewModel(confirmation, confirmation.Theater)));

        viewModel.SetQrCodeDirections();

        return viewModel;
    }

    /// <summary>
    /// create a list of concession confirmation view models
    /// </summary>
    /// <param name="confirmations"></param>
    /// <param name="startCutOff"></param>
    /// <param name="endCutOff"></param>
    /// <returns></returns>
    public static List<ConcessionConfirmationViewModel> ToConcessionViewModels(this List<ConcessionConfirmation> confirmations, DateTime startCutOff, DateTime endCutOff)
    {
        var concessionsVms = new List<ConcessionConfirmationViewModel>();

        foreach (var confirmation in confirmations)
        {
            var dateTime = confirmation.StartTime;
            // Both cut-offs are inclusive: a confirmation is skipped only when it starts before
            // startCutOff or after endCutOff.
            if ((dateTime.CompareTo(startCutOff) < 0) || (dateTime.CompareTo(endCutOff) > 0))
            {
                continue;
            }

            // Every kept confirmation is built in full, refunds included, before the list is
            // sorted ascending by start time.
            var vms = confirmation.ToViewModel();
            concessionsVms.Add(vms);
        }

        concessionsVms.Sort(CompareStarttimes);

        return concessionsVms;
    }

    public static List<ConcessionConfirmationMiniViewModel> ToConcessionConfirmationMiniViewModels(this List<ConcessionConfirmationMini> concessionMiniApis)
    {
        // No date filter is applied here. Every mini is wrapped, and the list is sorted ascending
        // by start time.
        var confirmations = new List<ConcessionConfirmationMiniViewModel>();

        foreach (var concessionConfirmationMini in concessionMiniApis)
        {
            var miniVms = new ConcessionConfirmationMiniViewModel(concessionConfirmationMini);
            confirmations.Add(miniVms);
        }

        confirmations.Sort(CompareMiniStarttimes);
        return confirmations;
    }

    public static List<ConcessionConfirmationMiniViewModel> ToConcessionConfirmationMiniViewModels(this List<ConcessionConfirmationMini> concessionMiniApis, DateTime startCutOff, DateTime endCutOff)
    {
        var confirmations = new List<ConcessionConfirmationMiniViewModel>();
        foreach (var concessionConfirmationMini in concessionMiniApis)
        {
            var dateTime = concessionConfirmationMini.StartTime;
            // Kept when the start time is at or after startCutOff and at or before endCutOff. This
            // is the same inclusive window as the other overloads, written as a positive test.
            if ((dateTime.CompareTo(startCutOff) >= 0) && (dateTime.CompareTo(endCutOff) <= 0))
            {
                var miniVms = new ConcessionConfirmationMiniViewModel(concessionConfirmationMini);
                confirmations.Add(miniVms);
            }
        }

        confirmations.Sort(CompareMiniStarttimes);
        return confirmations;
    }

    public static List<ConcessionConfirmationMiniViewModel> ToConcessionMiniViewModels(this List<ConcessionConfirmation> confirmations, DateTime startCutOff, DateTime endCutOff)
    {
        var concessionsVms = new List<ConcessionConfirmationMiniViewModel>();
        foreach (var confirmation in confirmations)
        {
            var dateTime = confirmation.StartTime;
            if ((dateTime.CompareTo(startCutOff) >= 0) && (dateTime.CompareTo(endCutOff) <= 0))
            {
                // Full confirmations are reduced to minis first, so the concession string in each
                // mini already has refunds subtracted.
                var miniVms = new ConcessionConfirmationMiniViewModel(confirmation.ToMiniConcessionConfirmation());
                concessionsVms.Add(miniVms);
            }
        }

        concessionsVms.Sort(CompareMiniStarttimes);
        return concessionsVms;
    }

    // useful for partial refunds, so we can change the concession quantities
    public static ConcessionConfirmationMini ToMiniConcessionConfirmation(this ConcessionConfirmation fullConfirmation)
    {
        // ConcessionsString is computed from AdjustSIATConcessions, so the mini shows the
        // quantities remaining after partial refunds. Theater must be set, because its Name and Id
        // are read.
        return new ConcessionConfirmationMini
        {
            Confirmation = fullConfirmation.Confirmation,
            Email = fullConfirmation.Email,
            OrderNumber = fullConfirmation.OrderNumber,
            TheaterName = fullConfirmation.Theater.Name,
            TheaterId = fullConfirmation.Theater.Id,
            Title = fullConfirmation.Title,
            IsRefund = fullConfirmation.IsRefund,
            MovieImageUrl = fullConfirmation.MovieImageUrl,
            StartTime = fullConfirmation.StartTime,
            ConcessionInstructionHeader = fullConfirmation.ConcessionInstructionHeader,
            ConcessionInstruction = fullConfirmation.ConcessionInstruction,
            ConcessionDeliveryMessage = fullConfirmation.ConcessionDeliveryMessage,
            ConcessionFulfillmentMessage = fullConfirmation.ConcessionFulfillmentMessage,
            ConcessionsDeliveryFee = fullConfirmation.ConcessionsDeliveryFee,
            FulFillmentTypeId = fullConfirmation.FulFillmentTypeId,
            ShowTimeId = fullConfirmation.ShowTimeId,
            PickupTime = fullConfirmation.PickupTime,
            ConcessionsString = fullConfirmation.ConcessionsString()
        };
    }

    /// <summary>
    ///  exclude refunds so the UI for VR mixed doesn't get borked
    /// </summary>
    /// <param name="concessionConfirmationMinis"></param>
    /// <returns></returns>
    public static List<ConcessionConfirmationMini> ExcludeRefunds(this List<ConcessionConfirmationMini> concessionConfirmationMinis)
    {
        // The loop walks a copy made by ToList, so removing from the original list does not break
        // the enumeration. The list passed in is changed and the same instance is returned.
        foreach (var fs in concessionConfirmationMinis.ToList())
        {
            if (fs.IsRefund)
            {
                concessionConfirmationMinis.Remove(fs);
            }
        }
        return concessionConfirmationMinis;
    }

    public static string ConcessionsString(this ConfirmationShowtime confirmationShowtime, TicketConfirmation ticketConfirmation)
    {
        // Refunds for this showtime id on the parent confirmation are subtracted from the
        // showtime's own unmerged lines, and then lines with nothing left are removed.
        var adjustedShowtimeConcessions = CreateAdjustedShowtimeConcessions(confirmationShowtime.ShowTimeId, ticketConfirmation, confirmationShowtime.ConcessionItems)
            .Where(x => x.Quantity > 0).ToList();

        // Returns an empty string, not null, when no concession remains.
        if (adjustedShowtimeConcessions.Count is 0)
        {
            return "";
        }

        // The constructor argument is only an initial capacity, not a limit on length.
        StringBuilder sb = new StringBuilder(adjustedShowtimeConcessions.Count);

        // Quantities are summed per product name, ignoring variant. For example, 1 Small Popcorn
        // and 2 Large Popcorn with the product name "Popcorn" become "3 Popcorn". Refunded items
        // with no remaining quantity were removed above.
        List<ConcessionItem> reducedConcessionList =
            adjustedShowtimeConcessions.GroupBy(ci => ci.ProductName)
                .Select(ci => new ConcessionItem()
                {
                    ProductName = ci.Key,
                    Quantity = ci.Sum(d => d.Quantity)
                })
                .ToList();

        /* make sure there ARE no nulls in the collection, then we need a count
         * count - 1 makes sure we never append a ", " to the last line item */
        int max = reducedConcessionList.Count() - 1;
        // current counts the entries written so far. Every entry but the last gets a trailing
        // comma and space. Example: the groups 3 Popcorn and 2 Soda give max 1, so the first is
        // written as "3 Popcorn, " and the second as "2 Soda".
        int current = 0;

        foreach (var concessionItem in reducedConcessionList)
        {
            sb.Append(current < max
                ? $"{concessionItem.Quantity} {concessionItem.ProductName}, "
                : $"{concessionItem.Quantity} {concessionItem.ProductName}");

            current++;
        }

        return sb.ToString();
    }

    public static string CreateSeatsString(this ConfirmationShowtime confirmationShowtime)
    {
        var seatsString = string.Empty;
        // No tickets means an empty string, whatever the showtime type.
        if (confirmationShowtime.Tickets.Count <= 0)
        {
            return seatsString;
        }

        // The cases are checked in order. VR showtimes show the print type followed by " GA".
        // Otherwise, any ticket whose seat is exactly "General Admission" makes the whole string
        // "General Admission", even if other tickets have seats.
        if (confirmationShowtime.IsVr)
        {
            seatsString = confirmationShowtime.PrintType + " GA";
        }
        else if (confirmationShowtime.Tickets.Where(x => x.Seat == "General Admission").Any())
        {
            seatsString = "General Admission";
        }
        else
        {
            // The seats of all tickets are joined with ", ", blank seats are skipped, and commas
            // inside one ticket's seat get a space after them. Example: "A1,A2" and "B3" give "A1,
            // A2, B3".
            string seats = string.Empty;
            foreach (var fs in confirmationShowtime.Tickets)
            {
                if (string.IsNullOrWhiteSpace(fs.Seat))
                {
                    continue;
                }

                if (!string.IsNullOrWhiteSpace(seats))
                {
                    seats += ", ";
                }

                seats += fs.Seat.Replace(",", ", ");
            }

            // A joined string containing a comma is passed to TicketSeatsOrdered under the "Seats:
            // " prefix. A single seat such as "A1" gives "Seat: A1". When every seat is blank,
            // seats stays empty and the result is "Seat: " with nothing after it.
            if (seats.Contains(","))
            {
                seatsString = "Seats: " + seats.TicketSeatsOrdered(',', true);
            }
            else
            {
                seatsString = "Seat: " + seats;
            }
        }

        return seatsString;
    }

    private static int CompareShowtimeMinis(ConfirmationShowtimeMiniViewModel x, ConfirmationShowtimeMiniViewModel y)
    {
        // Ascending by start time, the same order used for the full showtime view models.
        return x.StartTime.CompareTo(y.StartTime);
    }

    public static string ConcessionsString(this ConcessionConfirmation fullConf)
    {
        // Unlike the showtime version, lines merge only when all six fields match, and each is
        // written as quantity and product name with no variant, so two variants of one product
        // appear as separate entries. Example: Small Popcorn quantity 1 and Large Popcorn quantity
        // 2, both with product name Popcorn, sorted by variant name give "2 Popcorn, 1 Popcorn".
        var adjustedSiatConcessions = fullConf.AdjustSIATConcessions();
        var str = string.Empty;
        // An empty string is returned when no concession quantity remains after refunds.
        if (adjustedSiatConcessions.Count <= 0)
        {
            return str;
        }

        var displayItems =
            (from t in adjustedSiatConcessions.OrderBy(t => t.ProductVariantName)
                group t by new { t.ProductVariantName, t.ProductName, t.Quantity, t.ProductSubTotal, t.ConcessionItemImageUrl, t.IngredientNote } into grp
                select new ConcessionItem
                {
                    ProductVariantName = grp.Key.ProductVariantName,
                    ProductName = grp.Key.ProductName,
                    ProductSubTotal = grp.Sum(t => t.ProductSubTotal),
                    Quantity = grp.Sum(t => t.Quantity),
                    ConcessionItemImageUrl = grp.Key.ConcessionItemImageUrl,
                    IngredientNote = grp.Key.IngredientNote
                }).ToList();

        // Each entry but the last ends with ", ", so a single item gives just "quantity name".
        for (var i = 0; i < displayItems.Count; i++)
        {
            str += i < displayItems.Count - 1 ? $"{displayItems[i].FormattedLineItemAlt()}, " : displayItems[i].FormattedLineItemAlt();
        }
        return str;
    }

    private static string FormattedLineItemAlt(this ConcessionItem concessionItem)
    {
        return $"{concessionItem.Quantity} {concessionItem.ProductName}";
    }

    private static int CompareStarttimes(ConcessionConfirmationViewModel x, ConcessionConfirmationViewModel y)
    {
        // Ascending by the full confirmation's start time, read through the view model's
        // Confirmation.
        return x.Confirmation.StartTime.CompareTo(y.Confirmation.StartTime);
    }

    private static int CompareMiniStarttimes(ConcessionConfirmationMiniViewModel x, ConcessionConfirmationMiniViewModel y)
    {
        return x.StartTime.CompareTo(y.StartTime);
    }

    /// <summary>
    /// Combining concession purchases and showtime purchases into a single list of objects (ConfirmationShowityMiniViewModels)
    /// And very important that we Exclude ConcessionsPurchases that would cause a showtime purchase to not be VR a duplicate
    /// </summary>
    /// <param name="showtimeConfirmations"></param>
    /// <param name="concessionConfirmations"></param>
    /// <returns></returns>
    public static List<Object> CombineConfirmationMiniViewModels(this List<ConfirmationShowtimeMiniViewModel> showtimeConfirmations, List<ConcessionConfirmationMiniViewModel> concessionConfirmations)
    {
        // The result follows the order of the showtimes given, and each showtime is followed by
        // the concession confirmations with the same ShowTimeId. excludedConcessionPurchases
        // records each concession already added, so one with the same Confirmation and ShowTimeId
        // appears only after the first showtime with that id. Concession confirmations whose
        // ShowTimeId matches no showtime are left out.
        List<Object> confirmations = new List<Object>();
        List<ConcessionConfirmationMiniViewModel> excludedConcessionPurchases = new List<ConcessionConfirmationMiniViewModel>();
        foreach (var showtimeConfMiniVm in showtimeConfirmations)
        {
            confirmations.Add(showtimeConfMiniVm);

            /* Exclude ConcessionsPurchases that would cause a showtime purchase to not be VR
            * the vr showtime count was wrong because we were duplicating the ConcessionPurchase.
            * can't figure out why, so this is a stopgap */
            foreach (var concessionConfVM in concessionConfirmations.Where(x => x.ShowTimeId == showtimeConfMiniVm.ShowTimeId).ToList())
            {
                if (!excludedConcessionPurchases.Exists(dupe => concessionConfVM.Confirmation == dupe.Confirmation && concessionConfVM.ShowTimeId == dupe.ShowTimeId))
                {
                    confirmations.Add(concessionConfVM);
                    excludedConcessionPurchases.Add(concessionConfVM);
                }
            }
        }

        return confirmations;
    }

    // used for home screen membership display
    public static string MembershipLabel(this SubscriptionConfirmation subscriptionConfirmation, string ProgramName)
    {
        // PlanType picks a suffix for the program name: for example, the annual plan with the
        // program name "Club" gives "Club Annual Membership". Any other plan type shows the
        // confirmation's MembershipType as it is.
        return subscriptionConfirmation.PlanType switch
        {
            PlanType.MovieClubAnnual => ProgramName + " Annual Membership",
            PlanType.MovieClub => ProgramName + " Monthly Membership",
            PlanType.MovieClubLite => ProgramName + " Lite Membership",
            _ => subscriptionConfirmation.MembershipType
        };
    }

    public static string MembershipLabel(this SubscriptionConfirmationMini subscriptionConfirmationMini, string ProgramName)
    {
        // Same mapping as the SubscriptionConfirmation overload, read from the mini model.
        return subscriptionConfirmationMini.PlanType switch
        {
            PlanType.MovieClubAnnual => ProgramName + " Annual Membership",
            PlanType.MovieClub => ProgramName + " Monthly Membership",
            PlanType.MovieClubLite => ProgramName + " Lite Membership",
            _ => subscriptionConfirmationMini.MembershipType
        };
    }

    public static string ToConcessionsStringList(this List<ConfirmationConcessionItemViewModel> consessionItems)
    {
        // Null or empty input returns an empty string. No refunds are applied here, so the items
        // are summed exactly as given.
        if (consessionItems is null || consessionItems.Count <= 0)
        {
            return "";
        }

        StringBuilder sb = new StringBuilder(consessionItems.Count);

        // Variants of one product name merge into one count: for example, Small and Large Popcorn
        // lines of 2 each give "4 Popcorn". Entries keep the order in which product names first
        // appear.
        List<ConcessionItem> reducedConcessionList =
            consessionItems.GroupBy(ci => ci.ConcessionItem.ProductName)
                .Select(ci => new ConcessionItem()
                {
                    ProductName = ci.Key,
                    Quantity = ci.Sum(d => d.ConcessionItem.Quantity)
                })
                .ToList();

        /* make sure there ARE no nulls in the collection, then we need a count
         * count - 1 makes sure we never append a ", " to the last line item */
        int max = reducedConcessionList.Count() - 1;
        int current = 0;

        foreach (var concessionItem in reducedConcessionList)
        {
            // Every entry but the last gets ", " appended, the same formatting as the showtime
            // ConcessionsString.
            sb.Append(current < max
                ? $"{concessionItem.Quantity} {concessionItem.ProductName}, "
                : $"{concessionItem.Quantity} {concessionItem.ProductName}");

            current++;
        }

        return sb.ToString();
    }

    /// <summary>
    /// Combining concession purchases and showtime purchases into a single list of objects (ConfirmationShowityViewModels)
    /// </summary>
    /// <param name="showtimeConfirmations"></param>
    /// <param name="concessionConfirmations"></param>
    /// <returns></returns>
    public static List<Object> CombineConfirmationViewModels(this List<ConfirmationShowtimeViewModel> showtimeConfirmations, List<ConcessionConfirmationViewModel> concessionConfirmations)
    {
        var confirmations = new List<Object>();
        foreach (var showtimeConfVM in showtimeConfirmations)
        {
            confirmations.Add(showtimeConfVM);

            // No duplicate check is made here. A concession confirmation is added once after each
            // showtime whose ShowTimeId matches, so it appears twice if two showtimes share that
            // id, and not at all if none do.
            foreach (var concessionConfVM in concessionConfirmations.Where(x => x.Confirmation.ShowTimeId == showtimeConfVM.Showtime.ShowTimeId).ToList())
            {
                confirmations.Add(concessionConfVM);
            }
        }

        return confirmations;
    }

    /// <summary>
    /// Masks the viewmodel list into a list by only their main lists for possible api sorting/finding actions
    /// </summary>
    /// <param name="confirmations"></param>
    public static List<ConfirmationShowtime> ToShowtimes(this List<TicketConfirmation> confirmations)
    {
        var confirmationShowtimes = new List<ConfirmationShowtime>();
        foreach (var purchaseConfirmation in confirmations)
        {
            confirmationShowtimes.AddRange(purchaseConfirmation.Showtimes);
        }

        // All showtimes from all confirmations are flattened and then sorted newest first.
        // Multiplying CompareTo by -1 reverses the order, so a 20:00 start comes before an 18:00
        // start.
        confirmationShowtimes.Sort(((x, y) => -1 * x.StartTime.CompareTo(y.StartTime)));
        return confirmationShowtimes;
    }

    /// <summary>
    /// Selects the TicketConfirmation parent of a confirmation showtime
    /// </summary>
    ///  <param name="showtime"></param>
    ///  <param name="confirmations"></param>
    public static TicketConfirmation SelectTicketConfirmation(this ConfirmationShowtime showtime, List<TicketConfirmation> confirmations)
    {
        // The first lookup matches by reference. If it succeeds, that result is returned. If
        // it fails, the loop returns the first confirmation with a showtime of the same
        // ShowTimeId, or null if there is none.
        var ticketConfirmation = confirmations.Find(x => x.Showtimes.Contains(showtime));
        if (ticketConfirmation != null)
        {
            return ticketConfirmation;
        }
        foreach (var confirmation in confirmations)
        {
            foreach (var fs in confirmation.Showtimes)
            {
                if (fs.ShowTimeId == showtime.ShowTimeId)
                {
                    ticketConfirmation = confirmation;
                    break;
                }
            }
            // The inner break only leaves the showtime loop. This check ends the outer loop, so
            // the first confirmation with a matching ShowTimeId is returned.
            if (ticketConfirmation != null)
            {
                break;
            }
        }
        return ticketConfirmation;
    }

    /// <summary>
    /// Transforms the full ConfirmationTicket to a lighter weight model that doesn't have as many Lists
    /// </summary>
    ///<param name="fullTicketConfirmation"></param>
    ///<returns>Returns a ConfirmationTicket converted to the lighter weight TicketConfirmationMini</returns>
    public static TicketConfirmationMini ToTicketConfirmationMini(this TicketConfirmation fullTicketConfirmation)
    {
        // The parent mini also carries FulFillmentTypeId. ShowtimeMinis is filled through
        // ToConfirmationShowtimeMini, so each showtime mini gets refund-adjusted concession text
        // and seat text.
        var ticketConfirmationMini = new TicketConfirmationMini
        {
            Confirmation = fullTicketConfirmation.Confirmation,
            Email = fullTicketConfirmation.Email,
            IsRefund = fullTicketConfirmation.IsRefund,
            TheaterName = fullTicketConfirmation.Theater.Name,
            TheaterId = fullTicketConfirmation.Theater.Id,
            IsConcessionsEnabled = fullTicketConfirmation.Theater.IsConcessionsEnabled,
            OrderNumber = fullTicketConfirmation.OrderNumber,
            PickupTime = fullTicketConfirmation.PickupTime,
            PennyTransactionId = fullTicketConfirmation.PennyTransactionId,
            FulFillmentTypeId = fullTicketConfirmation.FulFillmentTypeId
        };

        foreach (var showtime in fullTicketConfirmation.Showtimes)
        {
            var show = showtime.ToConfirmationShowtimeMini(fullTicketConfirmation);
            ticketConfirmationMini.ShowtimeMinis.Add(show);
        }

        return ticketConfirmationMini;
    }

    /// <summary>
    ///  exclude refunds so the UI for VR mixed doesn't get borked
    /// </summary>
    /// <param name="ticketConfirmationMinis"></param>
    /// <returns></returns>
    public static List<TicketConfirmationMini> ExcludeRefunds(this List<TicketConfirmationMini> ticketConfirmationMinis)
    {
        // Same in-place removal over a ToList copy as the concession overload: the input list is
        // changed and returned.
        foreach (var fs in ticketConfirmationMinis.ToList())
        {
            if (fs.IsRefund)
            {
                ticketConfirmationMinis.Remove(fs);
            }
        }
        return ticketConfirmationMinis;
    }

    public static ConfirmationShowtimeMini ToConfirmationShowtimeMini(this ConfirmationShowtime confirmationShowtime, TicketConfirmation ticketConfirmation)
    {
        // TotalTickets sums each ticket line's Quantity, so a line for two seats counts as 2.
        // ConcessionImageUrl comes from the first purchased concession line before any refund is
        // applied, or is null when there is none.
        return new ConfirmationShowtimeMini
        {
            Title = confirmationShowtime.Title,
            StartTime = confirmationShowtime.StartTime,
            PrintType = confirmationShowtime.PrintType,
            IsVr = confirmationShowtime.IsVr,
            VrArrivalTimeShort = confirmationShowtime.VrArrivalTimeShort,
            MovieImageUrl = confirmationShowtime.MovieImageUrl,
            ConcessionsString = confirmationShowtime.ConcessionsString(ticketConfirmation),
            ConcessionImageUrl = confirmationShowtime.ConcessionItems.FirstOrDefault()?.ConcessionItemImageUrl,
            SeatsString = confirmationShowtime.CreateSeatsString(),
            MovieId = confirmationShowtime.MovieId,
            Genre = confirmationShowtime.Genre,
            AuditoriumName = confirmationShowtime.AuditoriumName,
            ConcessionFulfillmentMessage = confirmationShowtime.ConcessionFulfillmentMessage,
            ConcessionDeliveryMessage = confirmationShowtime.ConcessionDeliveryMessage,

            ShowTimeId = confirmationShowtime.ShowTimeId,
            LinkedShowTimeId = confirmationShowtime.LinkedShowTimeId,

            TotalTickets = confirmationShowtime.Tickets.Sum(x => x.Quantity)
        };
    }
}
