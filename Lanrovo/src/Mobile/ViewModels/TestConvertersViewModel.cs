/*
 * Holds sample values for exercising converters: a flag, some text, the current time and that time
 * rendered as an hour with AM/PM.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Globalization;

namespace Lanrovo.Mobile.ViewModels;

public partial class TestConvertersViewModel : TalvabexViewModel
{
    #region Constructors

    public TestConvertersViewModel()
    {
        isSelected = true;
        detailsText = "A value has been entered";
        dateTimeProperty = DateTime.Now;
        // With "h tt" and the invariant culture, a time of 15:40 becomes "3 PM".
        formattedDateTimeProperty = DateTimeProperty.ToString("h tt", CultureInfo.InvariantCulture);
    }

    #endregion

    #region Public members

    [ObservableProperty]
    public bool isSelected;

    [ObservableProperty]
    public string detailsText;

    [ObservableProperty]
    public DateTime dateTimeProperty;

    [ObservableProperty]
    public string formattedDateTimeProperty;

    #endregion
}
