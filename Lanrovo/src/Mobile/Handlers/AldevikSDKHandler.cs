using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Platforms;
using Java.Lang.Ref;
using Com.Aldevik.Roktsdk;
using Microsoft.Maui.Handlers;
using Microsoft.Maui;

namespace Lanrovo.Mobile.Handlers
{
    /// <summary>
    /// Hosts the Aldevik widget inside a FrameLayout and resizes the MAUI view whenever the widget
    /// reports new dimensions.
    /// </summary>
    public class AldevikSDKHandler : ViewHandler<AldevikView, FrameLayout>
    {
        private AldevikAndroidView _aldevikAndroidView;
        private Widget _widget;
        public static PropertyMapper<AldevikView, AldevikSDKHandler> AldevikViewMapper = new PropertyMapper<AldevikView, AldevikSDKHandler>(ViewMapper)
        {
            [nameof(AldevikView.Atttributes)] = MapAttributes,
            [nameof(AldevikView.ControlName)] = MapControlName,
            [nameof(AldevikView.ViewName)] = MapViewName
        };

        public AldevikSDKHandler() : base(AldevikViewMapper)
        {
        }

        public static void MapAttributes(AldevikSDKHandler handler, AldevikView aldevikView)
        {
            handler.VirtualView.Atttributes = aldevikView.Atttributes;
        }

        public static void MapViewName(AldevikSDKHandler handler, AldevikView aldevikView)
        {
            handler.VirtualView.ViewName = aldevikView.ViewName;
        }

        public static void MapControlName(AldevikSDKHandler handler, AldevikView aldevikView)
        {
            handler.VirtualView.ControlName = aldevikView.ControlName;
        }

        protected override FrameLayout CreatePlatformView()
        {
#if ANDROID
            return new FrameLayout(Context);
#else
            return new FrameLayout(MainActivity.Instance);
#endif
        }

        protected override void DisconnectHandler(FrameLayout platformView)
        {
            platformView.RemoveAllViews();
            base.DisconnectHandler(platformView);
        }

        protected override void ConnectHandler(FrameLayout platformView)
        {
            if (this.VirtualView != null && Aldevik.Instance != null)
            {
                try
                {
                    // The widget is created once per handler and reused when the handler
                    // reconnects.
                    if (_widget == null)
                    {
#if ANDROID
                        _aldevikAndroidView = new AldevikAndroidView(this.Context);
#else
                        _aldevikAndroidView = new AldevikAndroidView(MainActivity.Instance);
#endif
                        this._widget = _aldevikAndroidView.Widget;
                        this._widget.RegisterDimensionListener(new AldevikWidgetCallBack(this));
                    }
                    platformView.AddView(_aldevikAndroidView);
                    var viewDictionary = new Dictionary<string, Java.Lang.Ref.WeakReference>();
                    // Aldevik locates the placement by ControlName and holds only a weak reference to
                    // the widget, so this handler must keep _widget alive.
                    viewDictionary.Add(this.VirtualView.ControlName, new Java.Lang.Ref.WeakReference(this._widget));
                    // A failure in the Aldevik call is caught and ignored, leaving the view empty.
                    Aldevik.Instance.Execute(this.VirtualView.ViewName, this.VirtualView.Atttributes, new AldevikAdDelegate(this.VirtualView), viewDictionary);
                }
                catch (Exception ex)
                {

                }
            }
        }
    }

    public class AldevikWidgetCallBack : Java.Lang.Object, IAldevikWidgetDimensionCallBack
    {
        readonly AldevikSDKHandler _handler;
        public AldevikWidgetCallBack(AldevikSDKHandler handler)
        {
            _handler = handler;
        }
        /// <summary>
        /// Heights from the SDK are applied as-is to HeightRequest.
        /// </summary>
        public void OnHeightChanged(int height)
        {
            _handler.VirtualView.HeightRequest = height;
        }

        public void OnMarginChanged(int start, int top, int end, int bottom)
        {
            _handler.VirtualView.Margin = new Microsoft.Maui.Thickness(start, top, end, bottom);
        }
    }

    /// <summary>
    /// Relays Aldevik loading-state callbacks to the AldevikView's activity indicator.
    /// </summary>
    public class AldevikAdDelegate : Java.Lang.Object, Aldevik.IAldevikCallback
    {
        AldevikView _aldevikView;
        public AldevikAdDelegate(AldevikView aldevikView)
        {
            _aldevikView = aldevikView;
        }

        public void OnLoad()
        {
            
        }

        public void OnShouldHideLoadingIndicator()
        {
            try
            {
                if (_aldevikView != null)
                {
                    _aldevikView.ShowActivityIndicator = false;
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        public void OnShouldShowLoadingIndicator()
        {
            try
            {
                if (_aldevikView != null)
                {
                    _aldevikView.ShowActivityIndicator = true;
                }
            }
            catch (Exception ex)
            {

            }
        }

        public void OnUnload(Aldevik.UnloadReasons reason) { }
    }
}
