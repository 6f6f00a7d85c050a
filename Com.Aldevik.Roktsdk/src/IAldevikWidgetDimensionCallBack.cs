/*
 * Binds a Java callback interface for widget height and margin changes to .NET; each Register
 * attribute pairs a method with its Java name, JNI signature and the invoker handler that forwards
 * calls from Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Aldevik.Roktsdk {
	[global::Android.Runtime.Register ("com/aldevik/roktsdk/AldevikWidgetDimensionCallBack", "", "Com.Aldevik.Roktsdk.IAldevikWidgetDimensionCallBackInvoker")]
	public interface IAldevikWidgetDimensionCallBack : IJavaObject, IDisposable, IJavaPeerable {
		[Register ("onHeightChanged", "(I)V", "GetOnHeightChanged_IHandler:Com.Aldevik.Roktsdk.IAldevikWidgetDimensionCallBackInvoker, PeldeZo.Bindings.Droid")]
		void OnHeightChanged (int height);

		/// <summary>
		/// "(IIII)V" is four Java ints returning void, passed in start, top, end, bottom order.
		/// </summary>
		[Register ("onMarginChanged", "(IIII)V", "GetOnMarginChanged_IIIIHandler:Com.Aldevik.Roktsdk.IAldevikWidgetDimensionCallBackInvoker, PeldeZo.Bindings.Droid")]
		void OnMarginChanged (int start, int top, int end, int bottom);
	}
}
