namespace Lanrovo.Mobile.Views {
    
    public partial class SignInView : TalvabexContentView<global::Lanrovo.Mobile.ViewModels.SignedOutUserViewModel> {
        
        private readonly global::Lanrovo.Mobile.ViewModels.SignedOutUserViewModel vm;
        
        public SignInView() {
            this.InitializeComponent();
            vm = Lanrovo.Mobile.Utilities.ServiceHelper.GetService<Lanrovo.Mobile.ViewModels.SignedOutUserViewModel>();
            this.BindingContext = vm;
        }
    }
}
