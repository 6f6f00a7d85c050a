/*
 * Builds list-row view models for past purchases from a confirmation object, taking the refund
 * flag and confirmation number from whichever of three confirmation types is passed, plus price
 * and transaction date for subscriptions. The generic subclass keeps the typed confirmation and
 * wires ViewTransactionCommand to its abstract ViewTransaction, so a concrete row only has to
 * define what opening a transaction does. CompareItemDate orders rows newest first.
 */
using Lanrovo.Mobile.Extensions;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Interfaces;
using System;
using System.Windows.Input;

namespace Lanrovo.Mobile.ViewModels
{
	public abstract class TransactionViewModel : TalvabexViewModel
	{
		public bool ShowAmount { get; protected set; } = true;

		/// <summary>
		/// Any other object leaves IsRefund false, ConfirmationNumber 0 and Amount 0. Only
		/// subscriptions set Amount and ItemDate here, so ticket and concession rows keep the
		/// default ItemDate unless a subclass sets it through the protected setter.
		/// </summary>
		public TransactionViewModel(object confirmation)
		{
			if (confirmation is TicketConfirmationMini)
			{
				IsRefund = (confirmation as TicketConfirmationMini).IsRefund;
				ConfirmationNumber = (confirmation as TicketConfirmationMini).Confirmation;
			}
			else if (confirmation is ConcessionConfirmationMini)
			{
				IsRefund = (confirmation as ConcessionConfirmationMini).IsRefund;
				ConfirmationNumber = (confirmation as ConcessionConfirmationMini).Confirmation;
			}
			else if(confirmation is SubscriptionConfirmationMini)
			{
				IsRefund = false; // subscriptions cant be refunded
				Amount = (confirmation as SubscriptionConfirmationMini).MembershipPrice;
				ItemDate = (confirmation as SubscriptionConfirmationMini).TransactionDate;
				ConfirmationNumber = (confirmation as SubscriptionConfirmationMini).Confirmation;
			}

			// Subscription confirmations get "S"; every other confirmation type gets "T".
			TransType = confirmation is SubscriptionConfirmationMini ? "S" : "T";
		}

		public string ImageUrl { get; protected set; }

		public string Description { get; protected set; }

		public DateTime ItemDate { get; protected set; }

		public bool IsRefund { get; protected set; }

		public string TransType { get; protected set; }

		public string ItemDateText
		{
			get
			{
				return GetItemDateText();
			}
		}

		/// <summary>
		/// Get-only, so it can be assigned only in the base constructor; it stays 0 for
		/// non-subscription confirmations.
		/// </summary>
		public decimal Amount { get; }

		public long ConfirmationNumber { get; }

		public ICommand ViewTransactionCommand { get; protected set; }

		public static int CompareItemDate(TransactionViewModel x, TransactionViewModel y)
		{
			// Negating the comparison sorts in descending order: a row dated the 5th compared with
			// one dated the 3rd gives -1, so the later purchase comes first.
			return -1 * x.ItemDate.CompareTo(y.ItemDate);
		}

		protected virtual string GetItemDateText()
		{
			// A same-day purchase shows the time, e.g. "Purchased Today at 3:07 PM"; older ones
			// use the FormatDate extension. This method is virtual so subclasses can change the
			// text.
			return ItemDate.Date == DateTime.Today
				? $"Purchased Today at {ItemDate:h:mm tt}"
				: $"Purchased {ItemDate.FormatDate()}";
		}
	}

	public abstract class TransactionViewModel<T> : TransactionViewModel
		where T : IConfirmationMini
	{
		protected T _confirmation;

		protected abstract System.Threading.Tasks.Task ViewTransaction(T confirmation);

		public TransactionViewModel(T confirmation) : base(confirmation)
		{
			_confirmation = confirmation;
			
			// The parameterless overload below closes over _confirmation, which is assigned first,
			// so the command always passes the confirmation given to this constructor.
			ViewTransactionCommand = SetupAsyncCommand(ViewTransaction);
		}

		private System.Threading.Tasks.Task ViewTransaction()
		{
			return ViewTransaction(_confirmation);
		}
	}
}
