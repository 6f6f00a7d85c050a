/*
 * Declares the delegate types for app events; every handler except AccountSummaryChangedHandler
 * takes a sender and its own argument class.
 */
namespace Lanrovo.Mobile
{
    public delegate void AccountSummaryChangedHandler();

    public delegate void FavoriteTheaterToggledHandler(object sender, FavoriteTheaterToggledArgs e);

    public delegate void LoginStateChangedHandler(object sender, LoginStateChangedArgs e);

    public delegate void SelectedDateChangedHandler(object sender, SelectedDateChangedArgs e);

    public delegate void SelectedTheaterChangedHandler(object sender, SelectedTheaterChangedArgs e);
}
