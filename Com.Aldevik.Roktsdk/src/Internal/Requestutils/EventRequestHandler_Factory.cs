/*
 * Gives .NET code a wrapper around the Java class named in _members, a Dagger factory that also
 * acts as a javax.inject Provider. The wrapper holds no state of its own. Every member reaches
 * Java through the shared static _members table, in one of three ways: building a new Java object
 * from five Provider arguments, calling the Java static create with the same five, or calling the
 * Java get method on an existing object. Arguments travel as raw JNI handles, so each managed
 * provider is kept alive until its call returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Aldevik.Roktsdk.Internal.Requestutils
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.aldevik.roktsdk.internal.requestutils']/class[@name='EventRequestHandler_Factory']"
	[global::Android.Runtime.RegisterAttribute ("com/aldevik/roktsdk/internal/requestutils/EventRequestHandler_Factory", DoNotGenerateAcw = true)]
	public sealed class EventRequestHandler_Factory : global::Java.Lang.Object, global::Dagger.Internal.IFactory, global::JavaX.Inject.IProvider {
		/// <summary>
		/// Handle of the Java class held by _members, read on each access rather than cached here.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the base class the shared _members table, through which instance calls are routed.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Java class handle reported to the base class, the same value class_ref returns;
		/// ThresholdType below is its managed pair.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists instead of creating one; transfer states whether
		/// this wrapper takes over the reference.
		/// </summary>
		internal EventRequestHandler_Factory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.aldevik.roktsdk.internal.requestutils']/class[@name='EventRequestHandler_Factory']/constructor[@name='EventRequestHandler_Factory' and count(parameter)=5 and parameter[1][@type='javax.inject.Provider'] and parameter[2][@type='javax.inject.Provider'] and parameter[3][@type='javax.inject.Provider'] and parameter[4][@type='javax.inject.Provider'] and parameter[5][@type='javax.inject.Provider']]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)V", "")]
		public unsafe EventRequestHandler_Factory (global::JavaX.Inject.IProvider? apiProvider, global::JavaX.Inject.IProvider? schedulersProvider, global::JavaX.Inject.IProvider? requestTimeoutMillisProvider, global::JavaX.Inject.IProvider? loggerProvider, global::JavaX.Inject.IProvider? diagnosticsHandlerProvider) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call passes a zero handle, so a non-zero Handle here means a Java object is
			// already bound and construction is skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// One slot per parameter; the count and order must match the five Provider entries
				// in the descriptor passed below.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				// A null provider becomes a zero handle, which Java receives as null; a provider
				// that is not a Java.Lang.Object throws InvalidCastException here, before any Java
				// call.
				__args [0] = new JniArgumentValue ((apiProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) apiProvider).Handle);
				__args [1] = new JniArgumentValue ((schedulersProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) schedulersProvider).Handle);
				__args [2] = new JniArgumentValue ((requestTimeoutMillisProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) requestTimeoutMillisProvider).Handle);
				__args [3] = new JniArgumentValue ((loggerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) loggerProvider).Handle);
				__args [4] = new JniArgumentValue ((diagnosticsHandlerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) diagnosticsHandlerProvider).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)V", this.GetType (), __args);
				// Binds the returned local reference to this wrapper and takes ownership of it;
				// this must come before FinishCreateInstance, which is passed this.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)V", this, __args);
			} finally {
				// Runs even if a call throws, and keeps each provider reachable until the JNI
				// calls that read its raw handle have returned.
				global::System.GC.KeepAlive (apiProvider);
				global::System.GC.KeepAlive (schedulersProvider);
				global::System.GC.KeepAlive (requestTimeoutMillisProvider);
				global::System.GC.KeepAlive (loggerProvider);
				global::System.GC.KeepAlive (diagnosticsHandlerProvider);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.aldevik.roktsdk.internal.requestutils']/class[@name='EventRequestHandler_Factory']/method[@name='create' and count(parameter)=5 and parameter[1][@type='javax.inject.Provider'] and parameter[2][@type='javax.inject.Provider'] and parameter[3][@type='javax.inject.Provider'] and parameter[4][@type='javax.inject.Provider'] and parameter[5][@type='javax.inject.Provider']]"
		[global::Android.Runtime.RegisterAttribute ("create", "(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)Lcom/aldevik/roktsdk/internal/requestutils/EventRequestHandler_Factory;", "")]
		public static unsafe global::Com.Aldevik.Roktsdk.Internal.Requestutils.EventRequestHandler_Factory? Create (global::JavaX.Inject.IProvider? apiProvider, global::JavaX.Inject.IProvider? schedulersProvider, global::JavaX.Inject.IProvider? requestTimeoutMillisProvider, global::JavaX.Inject.IProvider? loggerProvider, global::JavaX.Inject.IProvider? diagnosticsHandlerProvider)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((apiProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) apiProvider).Handle);
				__args [1] = new JniArgumentValue ((schedulersProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) schedulersProvider).Handle);
				__args [2] = new JniArgumentValue ((requestTimeoutMillisProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) requestTimeoutMillisProvider).Handle);
				__args [3] = new JniArgumentValue ((loggerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) loggerProvider).Handle);
				__args [4] = new JniArgumentValue ((diagnosticsHandlerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) diagnosticsHandlerProvider).Handle);
			// The key is the Java name, a dot, then its descriptor; slot 2,
			// requestTimeoutMillisProvider, fills the third Provider in that descriptor.
			var __rm = _members.StaticMethods.InvokeObjectMethod ("create.(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)Lcom/aldevik/roktsdk/internal/requestutils/EventRequestHandler_Factory;", __args);
				// Wraps the returned local reference and takes ownership of it; a zero handle
				// comes back as null, matching the nullable return type.
				return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Internal.Requestutils.EventRequestHandler_Factory> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (apiProvider);
				global::System.GC.KeepAlive (schedulersProvider);
				global::System.GC.KeepAlive (requestTimeoutMillisProvider);
				global::System.GC.KeepAlive (loggerProvider);
				global::System.GC.KeepAlive (diagnosticsHandlerProvider);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.aldevik.roktsdk.internal.requestutils']/class[@name='EventRequestHandler_Factory']/method[@name='get' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("get", "()Ljava/lang/Object;", "")]
		public unsafe global::Java.Lang.Object? Get ()
		{
			const string __id = "get.()Ljava/lang/Object;";
			// Dispatches virtually on the Java object with no arguments, so the Java
			// implementation of get decides what object is produced.
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// The result is an untyped Java.Lang.Object; callers must convert it to the type they
			// expect.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Shared by all instances: ties the JNI class name to this managed type and resolves every
		/// descriptor used above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/internal/requestutils/EventRequestHandler_Factory", typeof (EventRequestHandler_Factory));
	}
}
