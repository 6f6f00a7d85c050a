/*
 * Wraps one native widget in a FrameLayout: the constructor creates it from the same context, adds
 * it as the only child, and gives it full width with a height fitted to its content.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Lanrovo.Mobile.Platforms
{
    /// <summary>
    /// Android container holding one Aldevik widget, exposed through Widget.
    /// </summary>
    public sealed class AldevikAndroidView : FrameLayout
    {
        private global::Com.Aldevik.Roktsdk.Widget _widget;
        public global::Com.Aldevik.Roktsdk.Widget Widget => _widget;

        public AldevikAndroidView(Context context) : base(context)
        {
            _widget = new global::Com.Aldevik.Roktsdk.Widget(context);
            AddView(_widget);
            _widget.LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
        }
    }

}
