/*
 * Gives the view a parameterless constructor whose only setup step is calling InitializeComponent.
 */
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

using Plugin.Fingerprint;

namespace Lanrovo.Mobile.Views
{
	public partial class TicketRefundsDetailView : TalvabexContentView
	{
		public TicketRefundsDetailView()
		{
			InitializeComponent();
		}
	}
}
