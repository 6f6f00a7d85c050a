/*
 * Messenger payload carrying an AppLifeCycleEvent, exposed through the base Value and through
 * EventThatHappened, which only the constructor sets.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Lanrovo.Mobile.Messages;

public class AppLifeCycleEventMessage : ValueChangedMessage<AppLifeCycleEvent>
{
    public AppLifeCycleEvent EventThatHappened { get; private set; }

    public AppLifeCycleEventMessage(AppLifeCycleEvent lifeCycleEvent) : base(lifeCycleEvent)
    {
        EventThatHappened = lifeCycleEvent;
    }
}
