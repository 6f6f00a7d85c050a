/*
 * Test page that initializes the Aldevik SDK when the page is constructed, and appends a new
 * AldevikView to a container layout each time the add event fires. Each view gets a dictionary of
 * fixed sample ticket-purchase attributes, including a hashed email, built by
 * GetTicketPurchaseAttributes. Exceptions raised while building the view or its attributes are
 * written to the console and not rethrown.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using Platform = Microsoft.Maui.ApplicationModel.Platform;

namespace Lanrovo.Mobile.Views;

public partial class TestAldevikSDKPage : TalvabexContentPage<TestAldevikSDKViewModel>
{
    private readonly IAldevikService _aldevikService;

    public TestAldevikSDKPage()
    {
        InitializeComponent();
        // The service is resolved here and the SDK initialized in the constructor, so both happen
        // before any view can be added.
        _aldevikService = ServiceHelper.GetService<IAldevikService>();
        _aldevikService.InitializeSDK("ALDEVIK_ACCOUNT_ID");
    }

    private void OnAddAldevikAdView(object sender, EventArgs e)
    {
        AddAldevikView();
    }

    private void AddAldevikView()
    {
        try
        {
            var aldevikView = new AldevikView
            {
                ShowActivityIndicator = true,
                Atttributes = GetTicketPurchaseAttributes(),
                ViewName = "LanrovoProd",
                ControlName = "AldevikEmbedded1"
            };

            // Every call adds another view, and earlier views are never removed.
            AldevikViewContainerLayout.Children.Add(aldevikView);
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    public Dictionary<string, string> GetTicketPurchaseAttributes()
    {
        Dictionary<string, string>? attrs = new Dictionary<string, string>();
        try
        {
            var shoppingType = "Movie";
            var email = "jane.doe@example.com";
            var hashedEmail = EmailHelper.GetHashedEmail(email, true);

            attrs.Add("emailsha256", hashedEmail);
            attrs.Add("firstname", "Jane");
            attrs.Add("lastname", "Doe");
            attrs.Add("customertype", "loggedin");
            attrs.Add("transactiontype", shoppingType);
            attrs.Add("clientcustomerid", "007");
            attrs.Add("confirmationref", "123456789");
            attrs.Add("transactionid", "31");
            attrs.Add("amount", "21.17");
            attrs.Add("zipcode", "75238");
            attrs.Add("currency", "USD");
            attrs.Add("language", "EN");
            attrs.Add("sandbox", "true");
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }

        // If an Add throws, for example on a duplicate key, the caller still gets the dictionary
        // holding only the entries added before the failure.
        return attrs;
    }
}
