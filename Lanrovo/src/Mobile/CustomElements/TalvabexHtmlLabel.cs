/*
 * A Label that renders a bound HTML string as FormattedText. Setting HtmlText unescapes angle
 * brackets and splits the markup into nodes with HtmlExtractorHelper. Each node becomes exactly
 * one Span: links get an underline and a tap command, bold and italic tags set FontAttributes, and
 * ul/ol become bulleted or numbered lines. Node names not matched produce a Span with no text set.
 * A null HtmlText leaves the previous FormattedText unchanged.
 */
using System;
using CommunityToolkit.Mvvm.Input;
using HtmlAgilityPack;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lanrovo.Mobile.CustomElements;

public class TalvabexHtmlLabel : Label
{
  public static BindableProperty HtmlTextProperty = BindableProperty.Create(nameof(HtmlText), typeof(string), typeof(TalvabexHtmlLabel), defaultValue: null, propertyChanged: HtmlTextPropertyChanged);

  private static void HtmlTextPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
  {
    var label = (TalvabexHtmlLabel)bindable;
    // A null new value skips all work, so clearing HtmlText does not clear what is already shown.
    string HtmlLabelText = newvalue?.ToString();

    if (HtmlLabelText is not null)
    {
      // Escaped angle brackets are turned back into tags before parsing, so "&lt;b&gt;x&lt;/b&gt;"
      // renders as bold "x".
      HtmlLabelText = HtmlLabelText.Replace("&lt;", "<");
      HtmlLabelText = HtmlLabelText.Replace("&gt;", ">");
      var nodes = Utilities.HtmlExtractorHelper.SplitHtmlIntoNodes(HtmlLabelText);

      var formattedText = new FormattedString();

      foreach (var node in nodes)
      {
        var span = new Span();

        switch (node.Name)
        {
          case "a":
            // The tap command is created per link and captures that node, so each span navigates
            // to its own href.
            span.GestureRecognizers.Add(new TapGestureRecognizer()
            {
              Command = new AsyncRelayCommand(async () =>
            {
              // A missing href yields an empty string rather than null.
              var url = node.GetAttributeValue("href", string.Empty);

              // An href that contains the configured privacy URL opens the in-app page.
              if (url.Contains(MobileApp.Instance.Settings.PrivacyPolicyUrl))
              {
                // Navigation happens only when a main navigation exists; otherwise the tap does
                // nothing.
                if (App.Current.NavigationService?.MainNavigationExists ?? false)
                {
                  await App.Current.NavigationService?.Navigate<ViewModels.AboutDetailViewModel, ViewModels.AboutDetailViewModel.Parameters>(new ViewModels.AboutDetailViewModel.Parameters()
                  {
                    AboutUrl = MobileApp.Instance.Settings.PrivacyPolicyUrl,
                    AboutTitle = "Lanrovo Privacy Policy",
                  }, true);
                }
              }
              else
              {
                if (App.Current.NavigationService?.MainNavigationExists ?? false)
                {
                  // Any other href goes to the navigation service as a plain URL.
                  await App.Current.NavigationService?.Navigate(url);
                }
              }
            }),
            });

            span.TextDecorations = TextDecorations.Underline;
            span.Text = node.InnerText;

            break;

          case "#text":

            span.Text = node.InnerText;

            break;

          case "strong":
          case "b":

            // Nesting is found by searching InnerHtml for text, so "<b><i>x</i></b>" gives one
            // bold-italic span with text "x". Mixed styling inside one node collapses into a
            // single style.
            if (node.InnerHtml.Contains("<i>") || node.InnerHtml.Contains("<em>"))
            {
              span.FontAttributes |= FontAttributes.Italic;
            }
            span.FontAttributes |= FontAttributes.Bold;
            span.Text = node.InnerText;

            break;

          case "em":
          case "i":

            // Mirrors the bold case: an italic node containing a strong or b tag is shown bold and
            // italic.
            if (node.InnerHtml.Contains("<strong>") || node.InnerHtml.Contains("<b>"))
            {
              span.FontAttributes |= FontAttributes.Bold;
            }

            span.FontAttributes |= FontAttributes.Italic;
            span.Text = node.InnerText;

            break;

          case "ul":
            var unorderedListElements = Utilities.HtmlExtractorHelper.SplitHtmlIntoNodes(node.InnerHtml);
            foreach (var element in unorderedListElements)
            {
              // Each node from the list's inner HTML adds one line; for nodes with text A and B
              // the span reads "• A\n• B\n".
              span.Text = span.Text + "\u2022" + " " + element.InnerText + "\n";
            }
            
            break;

          case "ol":
            var orderedListElements = Utilities.HtmlExtractorHelper.SplitHtmlIntoNodes(node.InnerHtml);
            for (int i = 0; i < orderedListElements.Count; i++)
            {
              // Numbering starts at 1, so nodes A and B give "1. A\n2. B\n".
              span.Text += $"{i + 1}. {orderedListElements[i].InnerText}\n";
            }
            break;
        }

        // Every node adds a span, including those whose text was never set.
        formattedText.Spans.Add(span);
      }

      // Replaces the whole FormattedText, so spans from earlier HTML do not accumulate.
      label.FormattedText = formattedText;
    }
  }

  #region LinkTextColorProperty

  /// <summary>
  /// Bindable link color with no default value given.
  /// </summary>
  public static BindableProperty LinkTextColorProperty = BindableProperty.Create(nameof(LinkTextColor), typeof(Color), typeof(TalvabexHtmlLabel));

  public Color LinkTextColor
  {
    get { return (Color)GetValue(LinkTextColorProperty); }
    set { SetValue(LinkTextColorProperty, value); }
  }

  #endregion

  public TalvabexHtmlLabel()
  {
  }

  private static string SelectDefaultColor()
  {
    // Any theme other than Light, including Unspecified, picks the white resource; Light picks the
    // red one. The result is returned as a string.
    return App.Current.SelectedTheme != AppTheme.Light ? App.Current.NamedResources.lanrovoWhite.ToString() : App.Current.NamedResources.lanrovoRedColor.ToString();
  }

  public string HtmlText
  {
    get => (string)GetValue(HtmlTextProperty);
    set => SetValue(HtmlTextProperty, value);
  }
}
