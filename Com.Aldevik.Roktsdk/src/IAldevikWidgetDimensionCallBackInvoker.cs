/*
 * Lets managed code call a Java object that implements the widget dimension callback, and lets
 * Java call into managed implementations of it. The constructor checks that the handle really
 * implements the Java interface. It then keeps a global reference to the object's class, which
 * each outgoing call uses to look up its method ID once and cache it. Each static n_ method
 * receives a Java call, finds the managed object behind the Java handle, and passes the integer
 * arguments to it. Dispose releases the class reference.
 */
using System;
using Android.Runtime;

namespace Com.Aldevik.Roktsdk {
    [Android.Runtime.Register("com/aldevik/roktsdk/AldevikWidgetDimensionCallBack", DoNotGenerateAcw=true)]
    internal class IAldevikWidgetDimensionCallBackInvoker : Java.Lang.Object, global::Com.Aldevik.Roktsdk.IAldevikWidgetDimensionCallBack {

        /// <summary>
        /// Binds the Java interface name to this invoker type; java_class_ref is taken from it and
        /// refers to the interface class, which Validate tests handles against.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/AldevikWidgetDimensionCallBack", typeof (IAldevikWidgetDimensionCallBackInvoker));

        static IntPtr java_class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            // Gives the base class the reference to the object's own class that the constructor
            // saved, not the interface class held by _members.
            get { return class_ref; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Global reference owned by this instance: the constructor creates it, Dispose deletes it
        /// and sets it back to zero.
        /// </summary>
        IntPtr class_ref;

        public static new global::Com.Aldevik.Roktsdk.IAldevikWidgetDimensionCallBack? GetObject (IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
            return Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.IAldevikWidgetDimensionCallBack> (handle, transfer);
        }

        static IntPtr Validate (IntPtr handle)
        {
            // Validate runs inside the base constructor call, so if the Java object does not
            // implement the interface, an InvalidCastException naming both classes is thrown
            // before any wrapper is built.
            if (!Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
                throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                        Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.aldevik.roktsdk.AldevikWidgetDimensionCallBack"));
            return handle;
        }

        protected override void Dispose (bool disposing)
        {
            // The zero check plus the reset stop a second Dispose from deleting the same global
            // reference twice.
            if (this.class_ref != IntPtr.Zero)
                Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose (disposing);
        }

        public IAldevikWidgetDimensionCallBackInvoker (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
        {
            // The local reference from GetObjectClass lasts only for the current JNI frame, so it
            // is made global first and only then deleted.
            IntPtr local_ref = Android.Runtime.JNIEnv.GetObjectClass (Handle);
            this.class_ref = Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
            Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
        }

        static Delegate? cb_onHeightChanged_I;
#pragma warning disable 0169
        /// <summary>
        /// The marshalling delegate is built once on first request and reused after that; it wraps
        /// n_OnHeightChanged_I so Java can call it.
        /// </summary>
        static Delegate GetOnHeightChanged_IHandler ()
        {
            if (cb_onHeightChanged_I == null)
                cb_onHeightChanged_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_OnHeightChanged_I));
            return cb_onHeightChanged_I;
        }

        static void n_OnHeightChanged_I (IntPtr jnienv, IntPtr native__this, int height)
        {
            // Handles calls from Java to managed code: the receiving Java handle is turned into
            // its managed object without taking ownership of the handle, and the height is passed
            // on unchanged.
            global::Com.Aldevik.Roktsdk.IAldevikWidgetDimensionCallBack? __this = global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.IAldevikWidgetDimensionCallBack> (jnienv, native__this, Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
            __this.OnHeightChanged (height);
        }
#pragma warning restore 0169

        IntPtr id_onHeightChanged_I;
        public unsafe void OnHeightChanged (int height)
        {
            // The method ID is looked up on the first call, using class_ref and the signature
            // "(I)V" (one int, returns void), then kept in this instance.
            if (id_onHeightChanged_I == IntPtr.Zero)
                id_onHeightChanged_I = JNIEnv.GetMethodID (class_ref, "onHeightChanged", "(I)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (height);
            JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onHeightChanged_I, __args);
        }

        static Delegate? cb_onMarginChanged_IIII;
#pragma warning disable 0169
        static Delegate GetOnMarginChanged_IIIIHandler ()
        {
            if (cb_onMarginChanged_IIII == null)
                cb_onMarginChanged_IIII = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPIIII_V (n_OnMarginChanged_IIII));
            return cb_onMarginChanged_IIII;
        }

        static void n_OnMarginChanged_IIII (IntPtr jnienv, IntPtr native__this, int start, int top, int end, int bottom)
        {
            // Works like the height handler but passes four ints, in the order start, top, end,
            // bottom.
            global::Com.Aldevik.Roktsdk.IAldevikWidgetDimensionCallBack? __this = global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.IAldevikWidgetDimensionCallBack> (jnienv, native__this, Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
            __this.OnMarginChanged (start, top, end, bottom);
        }
#pragma warning restore 0169

        IntPtr id_onMarginChanged_IIII;
        public unsafe void OnMarginChanged (int start, int top, int end, int bottom)
        {
            if (id_onMarginChanged_IIII == IntPtr.Zero)
                id_onMarginChanged_IIII = JNIEnv.GetMethodID (class_ref, "onMarginChanged", "(IIII)V");
            // Slot order must match the Java parameters: start=8, top=0, end=8, bottom=16 go into
            // slots 0, 1, 2 and 3.
            JValue* __args = stackalloc JValue [4];
            __args [0] = new JValue (start);
            __args [1] = new JValue (top);
            __args [2] = new JValue (end);
            __args [3] = new JValue (bottom);
            JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onMarginChanged_IIII, __args);
        }
    }
}
