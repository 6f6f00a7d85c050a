using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
    public partial class MFAEnableCardView : TalvabexContentView<MFAEnableCardViewModel>
    {
        /// <summary>
        /// The view model type comes from the generic TalvabexContentView base.
        /// </summary>
        public MFAEnableCardView()
        {
            InitializeComponent();
        }
    }
}
