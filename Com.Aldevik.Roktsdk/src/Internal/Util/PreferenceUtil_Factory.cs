/*
 * Wraps a Java factory class that takes one javax.inject provider and returns objects through get.
 * It also has a static newInstance that builds an object straight from an Android Context. Each
 * call resolves through the static _members table by name and JNI signature. Instances come from
 * the public constructor, which creates and attaches a new Java object, from Create, which wraps
 * the result of the Java static factory, or from the internal constructor around an existing
 * reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Aldevik.Roktsdk.Internal.Util
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.aldevik.roktsdk.internal.util']/class[@name='PreferenceUtil_Factory']"
	[global::Android.Runtime.Register("com/aldevik/roktsdk/internal/util/PreferenceUtil_Factory", DoNotGenerateAcw = true)]
	public sealed class PreferenceUtil_Factory : global::Java.Lang.Object, global::Dagger.Internal.IFactory, global::JavaX.Inject.IProvider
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
		/// Wraps an existing Java reference. The transfer value decides whether this wrapper takes
		/// ownership of it.
		/// </summary>
		internal PreferenceUtil_Factory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/internal/util/PreferenceUtil_Factory", typeof (PreferenceUtil_Factory));

		/// <summary>
		/// A null provider reaches Java as null. A non-null one must be a Java.Lang.Object, because
		/// its handle is read through a cast that throws InvalidCastException otherwise.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Ljavax/inject/Provider;)V", "")]
		public unsafe PreferenceUtil_Factory (global::JavaX.Inject.IProvider? contextProvider) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object is already attached, so no second one is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((contextProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) contextProvider).Handle);
				// SetHandle comes between the start and finish steps so the wrapper owns the new
				// local reference before the finish step runs.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljavax/inject/Provider;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljavax/inject/Provider;)V", this, __args);
			} finally {
				// Keeps the provider wrapper alive until the JNI calls finish, even on an
				// exception, because only its raw handle was copied into __args.
				global::System.GC.KeepAlive (contextProvider);
			}
		}

		[global::Android.Runtime.Register ("create", "(Ljavax/inject/Provider;)Lcom/aldevik/roktsdk/internal/util/PreferenceUtil_Factory;", "")]
		public static unsafe global::Com.Aldevik.Roktsdk.Internal.Util.PreferenceUtil_Factory? Create (global::JavaX.Inject.IProvider? contextProvider)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((contextProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) contextProvider).Handle);
				// The signature's return type is this factory class, matching the GetObject type
				// below.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("create.(Ljavax/inject/Provider;)Lcom/aldevik/roktsdk/internal/util/PreferenceUtil_Factory;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Internal.Util.PreferenceUtil_Factory> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (contextProvider);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.aldevik.roktsdk.internal.util']/class[@name='PreferenceUtil_Factory']/method[@name='get' and count(parameter)=0]"
		[global::Android.Runtime.Register ("get", "()Ljava/lang/Object;", "")]
		public unsafe global::Java.Lang.Object? Get ()
		{
			const string __id = "get.()Ljava/lang/Object;";
			// Dispatches get to the attached Java object's implementation, with no arguments.
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.aldevik.roktsdk.internal.util']/class[@name='PreferenceUtil_Factory']/method[@name='newInstance' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.Register ("newInstance", "(Landroid/content/Context;)Ljava/lang/Object;", "")]
		public static unsafe global::Java.Lang.Object? NewInstance (global::Android.Content.Context? context)
		{
			// context is passed by raw handle, so it is kept alive in the finally block until the
			// call returns. A null context reaches Java as null.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("newInstance.(Landroid/content/Context;)Ljava/lang/Object;", __args);
				// The product is typed only as java.lang.Object, so callers must convert it to the
				// type they expect.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (context);
			}
		}
	}
}
