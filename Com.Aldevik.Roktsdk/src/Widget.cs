// Stand-in for the SDK's Widget view, which none of this binding's generated files holds: the
// members the app calls, written from its callers. It is an empty view; on a phone the SDK fills it
// with offers and reports its size to the dimension listener.
using Android.Content;

namespace Com.Aldevik.Roktsdk {

	public class Widget : Android.Widget.FrameLayout {

		public Widget (Context context) : base (context)
		{
		}

		public virtual void RegisterDimensionListener (IAldevikWidgetDimensionCallBack listener)
		{
		}
	}
}
