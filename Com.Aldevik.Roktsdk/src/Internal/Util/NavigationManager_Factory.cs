/*
 * Wraps a Java factory class that takes three javax.inject providers and returns objects through
 * get. It also has a static newInstance that takes an activity, a logger object and a string
 * directly. Calls resolve through the static _members table by name and JNI signature. Instances
 * come from the public constructor, which creates and attaches a Java object, from Create, which
 * wraps the Java static factory's result, or from the internal constructor around an existing
 * reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Aldevik.Roktsdk.Internal.Util
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.aldevik.roktsdk.internal.util']/class[@name='NavigationManager_Factory']"
	[global::Android.Runtime.Register("com/aldevik/roktsdk/internal/util/NavigationManager_Factory", DoNotGenerateAcw = true)]
	public sealed class NavigationManager_Factory : global::Java.Lang.Object, global::Dagger.Internal.IFactory, global::JavaX.Inject.IProvider
	{

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2110:UnrecognizedReflectionPattern", Justification = "Reflection pattern is unmodified.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2110:UnrecognizedReflectionPattern", Justification = "Reflection pattern is unmodified.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java reference that already exists. The transfer value says whether this wrapper
		/// takes it over.
		/// </summary>
		internal NavigationManager_Factory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/internal/util/NavigationManager_Factory", typeof (NavigationManager_Factory));

		/// <summary>
		/// Any provider may be null and then reaches Java as null. A non-null provider must be a
		/// Java.Lang.Object, because its handle is read through a cast that throws otherwise.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)V", "")]
		public unsafe NavigationManager_Factory (global::JavaX.Inject.IProvider? activityProvider, global::JavaX.Inject.IProvider? loggerProvider, global::JavaX.Inject.IProvider? executeIdProvider) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object is already attached, so the body stops instead
			// of creating another.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// All three parameters share one Java type, so the slot order alone decides which
				// provider goes to which Java parameter.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((activityProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) activityProvider).Handle);
				__args [1] = new JniArgumentValue ((loggerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) loggerProvider).Handle);
				__args [2] = new JniArgumentValue ((executeIdProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) executeIdProvider).Handle);
				// SetHandle sits between the start and finish steps so the wrapper holds the new
				// object's local reference before finishing.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)V", this, __args);
			} finally {
				// Keeps each provider wrapper reachable until the JNI calls end, even on an
				// exception, since only raw handles were copied into __args.
				global::System.GC.KeepAlive (activityProvider);
				global::System.GC.KeepAlive (loggerProvider);
				global::System.GC.KeepAlive (executeIdProvider);
			}
		}

		[global::Android.Runtime.Register ("create", "(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)Lcom/aldevik/roktsdk/internal/util/NavigationManager_Factory;", "")]
		public static unsafe global::Com.Aldevik.Roktsdk.Internal.Util.NavigationManager_Factory? Create (global::JavaX.Inject.IProvider? activityProvider, global::JavaX.Inject.IProvider? loggerProvider, global::JavaX.Inject.IProvider? executeIdProvider)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((activityProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) activityProvider).Handle);
				__args [1] = new JniArgumentValue ((loggerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) loggerProvider).Handle);
				__args [2] = new JniArgumentValue ((executeIdProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) executeIdProvider).Handle);
				// The signature's return type is this factory class, which matches the GetObject
				// type on the next line.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("create.(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)Lcom/aldevik/roktsdk/internal/util/NavigationManager_Factory;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Internal.Util.NavigationManager_Factory> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (activityProvider);
				global::System.GC.KeepAlive (loggerProvider);
				global::System.GC.KeepAlive (executeIdProvider);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.aldevik.roktsdk.internal.util']/class[@name='NavigationManager_Factory']/method[@name='get' and count(parameter)=0]"
		[global::Android.Runtime.Register ("get", "()Ljava/lang/Object;", "")]
		public unsafe global::Java.Lang.Object? Get ()
		{
			const string __id = "get.()Ljava/lang/Object;";
			// Runs get on the attached Java object through its class's implementation.
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// The product is typed only as java.lang.Object and must be converted by the caller.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.aldevik.roktsdk.internal.util']/class[@name='NavigationManager_Factory']/method[@name='newInstance' and count(parameter)=3 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='java.lang.Object'] and parameter[3][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("newInstance", "(Landroid/app/Activity;Ljava/lang/Object;Ljava/lang/String;)Ljava/lang/Object;", "")]
		public static unsafe global::Java.Lang.Object? NewInstance (global::Android.App.Activity? activity, global::Java.Lang.Object? logger, string? executeId)
		{
			// Unlike the provider-based calls, this one takes concrete values: an
			// android.app.Activity, any Java object as logger, and a Java string.
			const string __id = "newInstance.(Landroid/app/Activity;Ljava/lang/Object;Ljava/lang/String;)Ljava/lang/Object;";
			// The Java string is made before the try, so if NewString throws there is no reference
			// to delete. No wrapper owns this local reference, so the finally block must delete
			// it.
			IntPtr native_executeId = JNIEnv.NewString (executeId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// activity and logger are passed by raw handle, which is why the finally block
				// keeps both wrappers alive until the call returns.
				__args [0] = new JniArgumentValue ((activity == null) ? IntPtr.Zero : ((global::Java.Lang.Object) activity).Handle);
				__args [1] = new JniArgumentValue ((logger == null) ? IntPtr.Zero : ((global::Java.Lang.Object) logger).Handle);
				__args [2] = new JniArgumentValue (native_executeId);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the local string reference on every path, including when the Java call
				// throws.
				JNIEnv.DeleteLocalRef (native_executeId);
				global::System.GC.KeepAlive (activity);
				global::System.GC.KeepAlive (logger);
			}
		}
	}
}
