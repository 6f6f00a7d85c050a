namespace Lanrovo.Mobile.ViewModels
{
    // The ViewModel type you will bind to a View
    public abstract class TalvabexViewModel<TParameter> : TalvabexViewModel, ITalvabexViewModel<TParameter>
    {
        /// <summary>
        /// Derived view models receive their navigation argument here, typed by TParameter.
        /// </summary>
        public abstract void Prepare(TParameter parameter);
    }
}
