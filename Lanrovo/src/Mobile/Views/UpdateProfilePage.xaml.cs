using Lanrovo.Framework.Enums.Customer;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class UpdateProfilePage : TalvabexContentPage<UpdateProfileViewModel>
{
    public UpdateProfilePage()
    {
        InitializeComponent();
    }

    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();
        ViewModel.PropertyChanged += OnViewModelPropertyChanged;
    }

    public override void Stop()
    {
        base.Stop();
        ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
    }

    /// <summary>
    /// Shows the loaded gender and birthday in the pickers; the picker order matches GenderType.
    /// </summary>
    void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // The load leaves Gender unchanged (and raises nothing) when none is on file.
        if (e.PropertyName is nameof(UpdateProfileViewModel.Gender) or nameof(UpdateProfileViewModel.IsInitialized))
        {
            GenderPicker.SelectedIndex = (int)(ViewModel.Gender ?? GenderType.NotProvided);
        }
        else if (e.PropertyName == nameof(UpdateProfileViewModel.DateOfBirth) && ViewModel.DateOfBirth.HasValue)
        {
            BirthdayPicker.Date = ViewModel.DateOfBirth.Value;
        }
    }

    void OnGenderSelected(object sender, EventArgs e)
    {
        if (GenderPicker.SelectedIndex >= 0)
        {
            ViewModel.Gender = (GenderType)GenderPicker.SelectedIndex;
        }
    }

    void OnBirthdaySelected(object sender, DateChangedEventArgs e)
    {
        // The view model keeps month and day only.
        ViewModel.DateOfBirth = e.NewDate;
    }
}
