using Lanrovo.Mobile.Services.Iterable;
using Lanrovo.Mobile.Services.Iterable.Responses;
using Lanrovo.Mobile.Utilities;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// An in-app marketing message: its HTML, with the open and every link tap reported to the
/// marketing service for the signed-in customer.
/// </summary>
public class MessageDetailViewModel : TalvabexViewModel<MessageDetailViewModel.Parameters>
{
    public class Parameters
    {
        public Message Message { get; set; }
    }

    Message _message;

    IIterable Iterable => ServiceHelper.GetService<IIterable>();

    public HtmlWebViewSource HtmlSource { get; private set; }

    public override void Prepare(Parameters parameter)
    {
        _message = parameter.Message;
        Title = _message?.InboxMetaData?.Title;
        HtmlSource = new HtmlWebViewSource { Html = _message?.Content?.Html ?? string.Empty };
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        try
        {
            if (_message != null && Iterable != null)
            {
                await Iterable.TrackInAppMessageOpenAsync(Account.Instance?.Customer, _message);
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    /// <summary>
    /// Reports a tapped link of the message.
    /// </summary>
    public async Task MessageCTA_Clicked(string url)
    {
        try
        {
            if (_message != null && Iterable != null)
            {
                await Iterable.TrackInAppMessageCLickAsync(Account.Instance?.Customer, _message, url);
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }
}
