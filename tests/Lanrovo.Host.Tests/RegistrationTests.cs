using System.Reflection;
using Lanrovo.Mobile;

namespace Lanrovo.Host.Tests;

/// <summary>
/// What MauiProgram registers resolves in the running app: each page comes up with
/// its view model and XAML, and the platform services with their dependencies.
/// </summary>
[Collection("Phone")]
public class RegistrationTests
{
    private readonly PhoneFixture _phone;

    public RegistrationTests(PhoneFixture phone) => _phone = phone;

    [Fact]
    public async Task EveryRegisteredPageAndServiceResolves()
    {
        var registered = typeof(MauiProgram).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && !t.ContainsGenericParameters && typeof(Page).IsAssignableFrom(t))
            .Concat(new[] { typeof(IMainActivity), typeof(Lanrovo.Mobile.Services.IProgressIndicator), typeof(Lanrovo.Mobile.Services.IRatingMgr) });

        var isService = _phone.Phone.Services.GetRequiredService<Microsoft.Extensions.DependencyInjection.IServiceProviderIsService>();
        var failures = await _phone.App.Ui.Invoke(() => registered.Where(isService.IsService).Select(type =>
        {
            try
            {
                // A main page resolved here is never shown: it is stopped, as the app stops a main
                // page it replaces, so it does not go on handling the app's theatre changes.
                (_phone.Phone.Services.GetService(type) as Lanrovo.Mobile.Views.TalvabexTabbedNavPage)?.Stop();
                return null;
            }
            catch (Exception e)
            {
                return $"{type.Name}: {(e is TargetInvocationException ? e.InnerException : e).GetBaseException().Message}";
            }
        }).Where(f => f != null).ToList());

        Assert.True(failures.Count == 0, string.Join("\n", failures));
    }
}
