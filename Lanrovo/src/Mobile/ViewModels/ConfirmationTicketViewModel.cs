/*
 * Presents one ticket line of a purchase confirmation, deriving captions, seat state and formatted
 * prices from the wrapped ticket. Setting Ticket raises change notification for Ticket and
 * TicketCaption. IsVr is a plain property and raises nothing, so it should be set before the
 * Ticket is assigned, so that the caption notification reflects it. Missing prices show as a
 * formatted zero, and blank descriptions come back as empty strings.
 */
using System;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public class ConfirmationTicketViewModel : TalvabexViewModel
    {
        /// <summary>
        /// Backing store for Ticket; assign through the property so bindings are notified.
        /// </summary>
        private ConfirmationTicket _ticket;

        public ConfirmationTicket Ticket
        {
            get { return _ticket; }
            set
            {
                _ticket = value;
                RaisePropertyChanged(nameof(Ticket));
                // TicketCaption depends on Ticket, so it is announced here as well.
                RaisePropertyChanged(nameof(TicketCaption));
            }
        }

        public string TicketFeeDescription
        {
            get
            {
                // Whitespace-only descriptions collapse to an empty string.
                if (!string.IsNullOrWhiteSpace(Ticket.TicketFeeDescription))
                {
                    return Ticket.TicketFeeDescription;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Auto-property with no notification; TicketCaption reads it on each get.
        /// </summary>
        public bool IsVr { get; set; }
        public string TicketCaption
        {
            get
            {
                //either VR movie or no seat information
                if ((string.IsNullOrEmpty(Ticket.Seat) || IsVr))
                {
                    // A type of "Adult" and a quantity of 2 give "Adult (2)".
                    return $"{Ticket.TicketType} ({Ticket.Quantity})";
                }

                // With seat "A1, A2" this gives "Adult (2) Seat(s) A1, A2".
                return $"{Ticket.TicketType} ({Ticket.Quantity}) Seat(s) {Ticket.Seat}";
            }
        }

        public string TicketTypeCaption
        {
            get
            {
                return $"{Ticket.TicketType} ({Ticket.Quantity})";
            }
        }

        public string SeatCaption
        {
            get
            {
                return $"Seats: {Ticket.Seat}";
            }
        }

        public bool IsReservedSeating
        {
            get
            {
                if (Ticket == null)
                    return false;

                // A ticket with a null Seat carries no seat information and counts as not reserved.
                if (Ticket.Seat == null || Ticket.Seat.Contains("General"))
                {
                    return false;
                }

                return true;
            }
        }

        public bool ShowOriginalPrice
        {
            get
            {
                // Both prices must be present, the original must be above zero and the two must
                // differ; e.g. 12.00 original and 9.50 price gives true, while 12.00 and 12.00
                // gives false.
                if (Ticket.OriginalTicketPrice != null
                    && Ticket.OriginalTicketPrice.Value > 0.00M
                    && Ticket.TicketPrice != null
                    && Ticket.TicketPrice.Value != Ticket.OriginalTicketPrice.Value)
                {
                    return true;
                }

                return false;
            }
        }

        public string OriginalPriceFormatted
        {
            get
            {
                if (Ticket.OriginalTicketPrice == null)
                {
                    // A missing price still renders as zero in the current culture's currency
                    // format.
                    return 0.00M.ToString("C");
                }
                else
                {
                    return Ticket.OriginalTicketPrice.Value.ToString("C");
                }
            }
        }

        public string TicketPriceFormatted
        {
            get
            {

                if (Ticket.TicketPrice == null)
                {
                    return 0.00M.ToString("C");
                }
                else
                {
                    return Ticket.TicketPrice.Value.ToString("C");
                }

            }
        }

        public string DiscountPriceDescriptionFormatted
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(Ticket.DiscountPriceDescription))
                {
                    return Ticket.DiscountPriceDescription;
                }

                return string.Empty;

            }
        }



    }
}
