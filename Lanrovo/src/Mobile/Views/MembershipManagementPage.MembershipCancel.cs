/*
 * Builds the membership page and, when a cancellation event arrives, pops every page above the
 * root off the navigation stack.
 */
using Lanrovo.Mobile.ViewModels;
using System;
using CommunityToolkit.Maui.Core.Extensions;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Models;
using Lanrovo.Mobile.Constants;

namespace Lanrovo.Mobile.Views;

public partial class MembershipManagementPage : TalvabexContentPage<MembershipManagementViewModel>
{
	public MembershipManagementPage()
	{
		InitializeComponent();
	}

    /// <summary>
    /// The event arguments are ignored; the only effect is resetting navigation to the root page.
    /// </summary>
    async void handleMembershipCancel(object sender , TerminatingMembershipEventArgs e)
    {
        await Navigation.PopToRootAsync();
    }

}
