/*
 * Lets .NET create and use a Java Dagger factory, also a javax.inject Provider, that depends on
 * eight Provider arguments. The constructor and the static Create take the same eight providers in
 * the same order, turn each into a JNI handle and pass them to Java. They differ only in whether a
 * wrapper already exists. Get then returns whatever the Java object produces. An
 * InitStatus_Factory fits the last slot, initStatusProvider, because it implements IProvider. The
 * wrapper keeps no fields beyond the static _members table, so all state is held by the Java
 * object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Aldevik.Roktsdk.Internal.Requestutils
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.aldevik.roktsdk.internal.requestutils']/class[@name='InitRequestHandler_Factory']"
	[global::Android.Runtime.RegisterAttribute ("com/aldevik/roktsdk/internal/requestutils/InitRequestHandler_Factory", DoNotGenerateAcw = true)]
	public sealed class InitRequestHandler_Factory : global::Java.Lang.Object, global::Dagger.Internal.IFactory, global::JavaX.Inject.IProvider {
		/// <summary>
		/// Raw handle of the Java class, taken from _members each time it is read.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Exposes the shared static member table to the base class, which routes instance calls
		/// through it.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Java class handle for the base class, identical to class_ref.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type paired with the Java class, which is InitRequestHandler_Factory.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Adopts an existing Java reference rather than constructing one; transfer decides whether
		/// this wrapper owns javaReference afterwards.
		/// </summary>
		internal InitRequestHandler_Factory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.aldevik.roktsdk.internal.requestutils']/class[@name='InitRequestHandler_Factory']/constructor[@name='InitRequestHandler_Factory' and count(parameter)=8 and parameter[1][@type='javax.inject.Provider'] and parameter[2][@type='javax.inject.Provider'] and parameter[3][@type='javax.inject.Provider'] and parameter[4][@type='javax.inject.Provider'] and parameter[5][@type='javax.inject.Provider'] and parameter[6][@type='javax.inject.Provider'] and parameter[7][@type='javax.inject.Provider'] and parameter[8][@type='javax.inject.Provider']]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)V", "")]
		public unsafe InitRequestHandler_Factory (global::JavaX.Inject.IProvider? apiProvider, global::JavaX.Inject.IProvider? schedulersProvider, global::JavaX.Inject.IProvider? preferenceProvider, global::JavaX.Inject.IProvider? loggerProvider, global::JavaX.Inject.IProvider? contextProvider, global::JavaX.Inject.IProvider? diagnosticsRequestHandlerProvider, global::JavaX.Inject.IProvider? fontManagerProvider, global::JavaX.Inject.IProvider? initStatusProvider) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// After the base call, a non-zero Handle means a Java object is already attached, so
			// no new one is made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Eight slots, matching the eight Provider entries in the descriptor, filled in
				// parameter order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				// Null becomes a zero handle, which Java receives as null; a provider that is not
				// a Java.Lang.Object throws InvalidCastException at the cast, before Java is
				// reached.
				__args [0] = new JniArgumentValue ((apiProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) apiProvider).Handle);
				__args [1] = new JniArgumentValue ((schedulersProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) schedulersProvider).Handle);
				__args [2] = new JniArgumentValue ((preferenceProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) preferenceProvider).Handle);
				__args [3] = new JniArgumentValue ((loggerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) loggerProvider).Handle);
				__args [4] = new JniArgumentValue ((contextProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) contextProvider).Handle);
				__args [5] = new JniArgumentValue ((diagnosticsRequestHandlerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) diagnosticsRequestHandlerProvider).Handle);
				__args [6] = new JniArgumentValue ((fontManagerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) fontManagerProvider).Handle);
				// Index 7, the eighth Provider in the descriptor, takes initStatusProvider.
				__args [7] = new JniArgumentValue ((initStatusProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) initStatusProvider).Handle);
				// Creates the Java object for this descriptor; because the class is sealed,
				// this.GetType() is always InitRequestHandler_Factory.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)V", this.GetType (), __args);
				// Takes ownership of the returned local reference and binds it to this wrapper
				// before FinishCreateInstance, which receives this.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Completes construction with the same descriptor and arguments as the start call.
				_members.InstanceMethods.FinishCreateInstance ("(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)V", this, __args);
			} finally {
				// Sits in the finally block so it also runs on exceptions: each provider stays
				// reachable until Java has finished reading its handle.
				global::System.GC.KeepAlive (apiProvider);
				global::System.GC.KeepAlive (schedulersProvider);
				global::System.GC.KeepAlive (preferenceProvider);
				global::System.GC.KeepAlive (loggerProvider);
				global::System.GC.KeepAlive (contextProvider);
				global::System.GC.KeepAlive (diagnosticsRequestHandlerProvider);
				global::System.GC.KeepAlive (fontManagerProvider);
				global::System.GC.KeepAlive (initStatusProvider);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.aldevik.roktsdk.internal.requestutils']/class[@name='InitRequestHandler_Factory']/method[@name='create' and count(parameter)=8 and parameter[1][@type='javax.inject.Provider'] and parameter[2][@type='javax.inject.Provider'] and parameter[3][@type='javax.inject.Provider'] and parameter[4][@type='javax.inject.Provider'] and parameter[5][@type='javax.inject.Provider'] and parameter[6][@type='javax.inject.Provider'] and parameter[7][@type='javax.inject.Provider'] and parameter[8][@type='javax.inject.Provider']]"
		[global::Android.Runtime.RegisterAttribute ("create", "(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)Lcom/aldevik/roktsdk/internal/requestutils/InitRequestHandler_Factory;", "")]
		public static unsafe global::Com.Aldevik.Roktsdk.Internal.Requestutils.InitRequestHandler_Factory? Create (global::JavaX.Inject.IProvider? apiProvider, global::JavaX.Inject.IProvider? schedulersProvider, global::JavaX.Inject.IProvider? preferenceProvider, global::JavaX.Inject.IProvider? loggerProvider, global::JavaX.Inject.IProvider? contextProvider, global::JavaX.Inject.IProvider? diagnosticsRequestHandlerProvider, global::JavaX.Inject.IProvider? fontManagerProvider, global::JavaX.Inject.IProvider? initStatusProvider)
		{
			// Packs the same eight slots as the constructor, but here the Java static create
			// builds the factory instead of this wrapper.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				__args [0] = new JniArgumentValue ((apiProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) apiProvider).Handle);
				__args [1] = new JniArgumentValue ((schedulersProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) schedulersProvider).Handle);
				__args [2] = new JniArgumentValue ((preferenceProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) preferenceProvider).Handle);
				__args [3] = new JniArgumentValue ((loggerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) loggerProvider).Handle);
				__args [4] = new JniArgumentValue ((contextProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) contextProvider).Handle);
				__args [5] = new JniArgumentValue ((diagnosticsRequestHandlerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) diagnosticsRequestHandlerProvider).Handle);
				__args [6] = new JniArgumentValue ((fontManagerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) fontManagerProvider).Handle);
				__args [7] = new JniArgumentValue ((initStatusProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) initStatusProvider).Handle);
			// The member key is create, a dot and the full descriptor; slot 5,
			// diagnosticsRequestHandlerProvider, fills its sixth Provider.
			var __rm = _members.StaticMethods.InvokeObjectMethod ("create.(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)Lcom/aldevik/roktsdk/internal/requestutils/InitRequestHandler_Factory;", __args);
				// Wraps the returned local reference as an InitRequestHandler_Factory and takes
				// ownership of it; a null result gives null.
				return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Internal.Requestutils.InitRequestHandler_Factory> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (apiProvider);
				global::System.GC.KeepAlive (schedulersProvider);
				global::System.GC.KeepAlive (preferenceProvider);
				global::System.GC.KeepAlive (loggerProvider);
				global::System.GC.KeepAlive (contextProvider);
				global::System.GC.KeepAlive (diagnosticsRequestHandlerProvider);
				global::System.GC.KeepAlive (fontManagerProvider);
				global::System.GC.KeepAlive (initStatusProvider);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.aldevik.roktsdk.internal.requestutils']/class[@name='InitRequestHandler_Factory']/method[@name='get' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("get", "()Ljava/lang/Object;", "")]
		public unsafe global::Java.Lang.Object? Get ()
		{
			// Descriptor for get: no arguments and a java.lang.Object result, so the concrete
			// product type is not visible here.
			const string __id = "get.()Ljava/lang/Object;";
			// Virtual call on the Java object with no arguments, so the Java get implementation
			// chooses the product.
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// Returns the product as an untyped Java.Lang.Object that owns its reference; callers
			// convert it themselves.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// One table for all instances, binding the JNI class name to this managed type; every
		/// descriptor above is looked up in that class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/internal/requestutils/InitRequestHandler_Factory", typeof (InitRequestHandler_Factory));
	}
}
