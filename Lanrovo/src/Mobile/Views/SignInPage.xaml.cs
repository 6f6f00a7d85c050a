/*
 * Sign-in page code-behind, typed to SignInViewModel, that prepares the email and password inputs.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using System;

namespace Lanrovo.Mobile.Views;

public partial class SignInPage : TalvabexContentPage<SignInViewModel>
{
    public SignInPage()
    {
        InitializeComponent();
        // Set on the inner Entry so UI automation can locate each field.
        emailAddressEntry.Entry.AutomationId = "emailAddressEntry";
        passwordEntry.Entry.AutomationId = "passwordEntry";
        // With no flags, the password gets no capitalization, spellcheck or suggestions.
        passwordEntry.Keyboard = Keyboard.Create(KeyboardFlags.None);
    }

    private void BiometricsToggled(object sender, EventArgs e)
    {

    }
}
