/*
 * Message carrying a MainPageTab; Tab starts equal to Value but can be reassigned separately.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Lanrovo.Mobile.Enums;

namespace Lanrovo.Mobile.Messages;

public class MainPageGoToTabMessage(MainPageTab tab) : ValueChangedMessage<MainPageTab>(tab)
{
    public MainPageTab Tab { get; set; } = tab;
}
