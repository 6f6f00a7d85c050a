/*
 * Lets .NET code use a Java factory class that takes nine javax.inject providers and returns
 * objects through a get call. Every call goes through the static _members table, which ties the
 * Java class name to this managed type and finds constructors and methods by their JNI signature
 * strings. There are three ways to get an instance. The public constructor creates a new Java
 * object and attaches it to this wrapper. Create calls the Java static factory and wraps its
 * result. The internal constructor wraps a Java reference that already exists. Get then asks the
 * attached Java object for its product.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Aldevik.Roktsdk.Internal.Util
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.aldevik.roktsdk.internal.util']/class[@name='FontManager_Factory']"
	[global::Android.Runtime.Register("com/aldevik/roktsdk/internal/util/FontManager_Factory", DoNotGenerateAcw = true)]
	public sealed class FontManager_Factory : global::Java.Lang.Object, global::Dagger.Internal.IFactory, global::JavaX.Inject.IProvider
	{

		/// <summary>
		/// This is the JNI class reference of the bound Java class, read from _members. The new
		/// keyword hides the base class member of the same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Makes the Java.Lang.Object base send its JNI calls through this class's member table
		/// instead of its own.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2110:UnrecognizedReflectionPattern", Justification = "Reflection pattern is unmodified.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType both come from _members, so the JNI class handle and
		/// the managed type they report always describe the same class.
		/// </summary>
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
		/// Wraps an existing Java reference instead of creating a new object. The transfer value
		/// says whether this wrapper takes over that reference.
		/// </summary>
		internal FontManager_Factory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Built once for the type. Every property and call in the class reads this table, so the
		/// slash-separated class name must match the Java class exactly or lookups fail at run
		/// time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/internal/util/FontManager_Factory", typeof (FontManager_Factory));

		/// <summary>
		/// Each provider may be null and then reaches Java as a null reference. A non-null provider
		/// must be a Java.Lang.Object, because its handle is read through a cast that throws
		/// InvalidCastException otherwise.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)V", "")]
		public unsafe FontManager_Factory (global::JavaX.Inject.IProvider? apiProvider, global::JavaX.Inject.IProvider? diagnosticsRequestHandlerProvider, global::JavaX.Inject.IProvider? schedulersProvider, global::JavaX.Inject.IProvider? contextProvider, global::JavaX.Inject.IProvider? assetUtilProvider, global::JavaX.Inject.IProvider? preferenceProvider, global::JavaX.Inject.IProvider? timeProvider, global::JavaX.Inject.IProvider? loggerProvider, global::JavaX.Inject.IProvider? initStatusProvider) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor was given IntPtr.Zero, so a nonzero handle here means a Java
			// object is already attached, and the body returns instead of creating a second one.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// All nine parameters have the same Java type, so JNI cannot detect a reordering.
				// Swapping two slots would silently pass a provider to the wrong Java parameter.
				JniArgumentValue* __args = stackalloc JniArgumentValue [9];
				__args [0] = new JniArgumentValue ((apiProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) apiProvider).Handle);
				__args [1] = new JniArgumentValue ((diagnosticsRequestHandlerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) diagnosticsRequestHandlerProvider).Handle);
				__args [2] = new JniArgumentValue ((schedulersProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) schedulersProvider).Handle);
				__args [3] = new JniArgumentValue ((contextProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) contextProvider).Handle);
				__args [4] = new JniArgumentValue ((assetUtilProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) assetUtilProvider).Handle);
				__args [5] = new JniArgumentValue ((preferenceProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) preferenceProvider).Handle);
				__args [6] = new JniArgumentValue ((timeProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) timeProvider).Handle);
				__args [7] = new JniArgumentValue ((loggerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) loggerProvider).Handle);
				__args [8] = new JniArgumentValue ((initStatusProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) initStatusProvider).Handle);
				// StartCreateInstance and FinishCreateInstance run as a pair with the same
				// signature and arguments. SetHandle sits between them so the wrapper holds the
				// new object before the second step. With TransferLocalRef, the wrapper takes over
				// the local reference.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)V", this, __args);
			} finally {
				// Keeps every provider wrapper reachable until the JNI work ends, even when it
				// throws, so no Java reference behind a raw handle in __args is released mid-call.
				global::System.GC.KeepAlive (apiProvider);
				global::System.GC.KeepAlive (diagnosticsRequestHandlerProvider);
				global::System.GC.KeepAlive (schedulersProvider);
				global::System.GC.KeepAlive (contextProvider);
				global::System.GC.KeepAlive (assetUtilProvider);
				global::System.GC.KeepAlive (preferenceProvider);
				global::System.GC.KeepAlive (timeProvider);
				global::System.GC.KeepAlive (loggerProvider);
				global::System.GC.KeepAlive (initStatusProvider);
			}
		}

		/// <summary>
		/// Calls the Java static create method with the same nine providers, in the same order, and
		/// wraps the factory object it returns. The result may be null.
		/// </summary>
		[global::Android.Runtime.Register ("create", "(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)Lcom/aldevik/roktsdk/internal/util/FontManager_Factory;", "")]
		public static unsafe global::Com.Aldevik.Roktsdk.Internal.Util.FontManager_Factory? Create (global::JavaX.Inject.IProvider? apiProvider, global::JavaX.Inject.IProvider? diagnosticsRequestHandlerProvider, global::JavaX.Inject.IProvider? schedulersProvider, global::JavaX.Inject.IProvider? contextProvider, global::JavaX.Inject.IProvider? assetUtilProvider, global::JavaX.Inject.IProvider? preferenceProvider, global::JavaX.Inject.IProvider? timeProvider, global::JavaX.Inject.IProvider? loggerProvider, global::JavaX.Inject.IProvider? initStatusProvider)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [9];
				__args [0] = new JniArgumentValue ((apiProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) apiProvider).Handle);
				__args [1] = new JniArgumentValue ((diagnosticsRequestHandlerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) diagnosticsRequestHandlerProvider).Handle);
				__args [2] = new JniArgumentValue ((schedulersProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) schedulersProvider).Handle);
				__args [3] = new JniArgumentValue ((contextProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) contextProvider).Handle);
				__args [4] = new JniArgumentValue ((assetUtilProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) assetUtilProvider).Handle);
				__args [5] = new JniArgumentValue ((preferenceProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) preferenceProvider).Handle);
				__args [6] = new JniArgumentValue ((timeProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) timeProvider).Handle);
				__args [7] = new JniArgumentValue ((loggerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) loggerProvider).Handle);
				__args [8] = new JniArgumentValue ((initStatusProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) initStatusProvider).Handle);
				// The lookup key is the method name, a dot, then the JNI signature. That
				// signature's return type is this factory class, which matches the GetObject type
				// below.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("create.(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)Lcom/aldevik/roktsdk/internal/util/FontManager_Factory;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Internal.Util.FontManager_Factory> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (apiProvider);
				global::System.GC.KeepAlive (diagnosticsRequestHandlerProvider);
				global::System.GC.KeepAlive (schedulersProvider);
				global::System.GC.KeepAlive (contextProvider);
				global::System.GC.KeepAlive (assetUtilProvider);
				global::System.GC.KeepAlive (preferenceProvider);
				global::System.GC.KeepAlive (timeProvider);
				global::System.GC.KeepAlive (loggerProvider);
				global::System.GC.KeepAlive (initStatusProvider);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.aldevik.roktsdk.internal.util']/class[@name='FontManager_Factory']/method[@name='get' and count(parameter)=0]"
		[global::Android.Runtime.Register ("get", "()Ljava/lang/Object;", "")]
		public unsafe global::Java.Lang.Object? Get ()
		{
			// Calls get on this Java instance with no arguments. The call dispatches to whatever
			// implementation the Java object's class supplies.
			const string __id = "get.()Ljava/lang/Object;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// The result is typed only as java.lang.Object, so callers must convert it to the type
			// they expect.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}
}
