/*
 * Exposes to .NET a Java Dagger factory that also serves as a javax.inject Provider and is built
 * from nine Provider dependencies. Construction and the static Create both pack the nine
 * providers, in a fixed order, into JNI argument slots and hand them to Java; Get then asks the
 * Java object for its product. Parameters are typed only as IProvider, so any provider wrapper
 * fits any slot: an EventRequestHandler_Factory can fill eventRequestHandlerProvider and an
 * InitStatus_Factory can fill initStatusProvider. The C# side does not check which kind of
 * provider lands in which slot. All state lives in the Java object and the static _members table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Aldevik.Roktsdk.Internal.Requestutils
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.aldevik.roktsdk.internal.requestutils']/class[@name='ExecuteRequestHandler_Factory']"
	[global::Android.Runtime.RegisterAttribute ("com/aldevik/roktsdk/internal/requestutils/ExecuteRequestHandler_Factory", DoNotGenerateAcw = true)]
	public sealed class ExecuteRequestHandler_Factory : global::Java.Lang.Object, global::Dagger.Internal.IFactory, global::JavaX.Inject.IProvider {
		/// <summary>
		/// Raw handle of the Java class, fetched from _members on every read.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Supplies the base class with the static member table, so every instance shares one set
		/// of resolved constructors and methods.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the Java class to the base class; it returns the same handle as class_ref.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed side of the pair held by _members, always typeof(ExecuteRequestHandler_Factory).
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference without running any Java constructor; transfer tells
		/// the wrapper whether to take ownership of javaReference.
		/// </summary>
		internal ExecuteRequestHandler_Factory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.aldevik.roktsdk.internal.requestutils']/class[@name='ExecuteRequestHandler_Factory']/constructor[@name='ExecuteRequestHandler_Factory' and count(parameter)=9 and parameter[1][@type='javax.inject.Provider'] and parameter[2][@type='javax.inject.Provider'] and parameter[3][@type='javax.inject.Provider'] and parameter[4][@type='javax.inject.Provider'] and parameter[5][@type='javax.inject.Provider'] and parameter[6][@type='javax.inject.Provider'] and parameter[7][@type='javax.inject.Provider'] and parameter[8][@type='javax.inject.Provider'] and parameter[9][@type='javax.inject.Provider']]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)V", "")]
		public unsafe ExecuteRequestHandler_Factory (global::JavaX.Inject.IProvider? apiProvider, global::JavaX.Inject.IProvider? schedulersProvider, global::JavaX.Inject.IProvider? initStatusProvider, global::JavaX.Inject.IProvider? applicationStateRepositoryProvider, global::JavaX.Inject.IProvider? loggerProvider, global::JavaX.Inject.IProvider? contextProvider, global::JavaX.Inject.IProvider? preferenceUtilProvider, global::JavaX.Inject.IProvider? diagnosticsHandlerProvider, global::JavaX.Inject.IProvider? eventRequestHandlerProvider) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is still zero after the base call unless a Java object is already attached,
			// in which case a second one is not created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Nine slots, one per parameter, filled in the order of the descriptor:
				// apiProvider goes first and eventRequestHandlerProvider goes last at index 8.
				JniArgumentValue* __args = stackalloc JniArgumentValue [9];
				// Each slot holds the provider's JNI handle, or zero for null. A provider whose
				// runtime type is not a Java.Lang.Object makes the cast throw
				// InvalidCastException, and no Java object is created.
				__args [0] = new JniArgumentValue ((apiProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) apiProvider).Handle);
				__args [1] = new JniArgumentValue ((schedulersProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) schedulersProvider).Handle);
				__args [2] = new JniArgumentValue ((initStatusProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) initStatusProvider).Handle);
				__args [3] = new JniArgumentValue ((applicationStateRepositoryProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) applicationStateRepositoryProvider).Handle);
				__args [4] = new JniArgumentValue ((loggerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) loggerProvider).Handle);
				__args [5] = new JniArgumentValue ((contextProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) contextProvider).Handle);
				__args [6] = new JniArgumentValue ((preferenceUtilProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) preferenceUtilProvider).Handle);
				__args [7] = new JniArgumentValue ((diagnosticsHandlerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) diagnosticsHandlerProvider).Handle);
				__args [8] = new JniArgumentValue ((eventRequestHandlerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventRequestHandlerProvider).Handle);
				// Creates the Java object for the nine-Provider descriptor; because the class is
				// sealed, this.GetType() always names this class.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)V", this.GetType (), __args);
				// Attaches the new local reference to this wrapper, which takes ownership.
				// FinishCreateInstance relies on this step coming first because it is given this.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Finishes construction with the same descriptor and argument block used to start
				// it.
				_members.InstanceMethods.FinishCreateInstance ("(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)V", this, __args);
			} finally {
				// Keeps all nine managed providers alive until the JNI calls above have finished,
				// even when one throws, so no handle in __args is released mid-call.
				global::System.GC.KeepAlive (apiProvider);
				global::System.GC.KeepAlive (schedulersProvider);
				global::System.GC.KeepAlive (initStatusProvider);
				global::System.GC.KeepAlive (applicationStateRepositoryProvider);
				global::System.GC.KeepAlive (loggerProvider);
				global::System.GC.KeepAlive (contextProvider);
				global::System.GC.KeepAlive (preferenceUtilProvider);
				global::System.GC.KeepAlive (diagnosticsHandlerProvider);
				global::System.GC.KeepAlive (eventRequestHandlerProvider);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.aldevik.roktsdk.internal.requestutils']/class[@name='ExecuteRequestHandler_Factory']/method[@name='create' and count(parameter)=9 and parameter[1][@type='javax.inject.Provider'] and parameter[2][@type='javax.inject.Provider'] and parameter[3][@type='javax.inject.Provider'] and parameter[4][@type='javax.inject.Provider'] and parameter[5][@type='javax.inject.Provider'] and parameter[6][@type='javax.inject.Provider'] and parameter[7][@type='javax.inject.Provider'] and parameter[8][@type='javax.inject.Provider'] and parameter[9][@type='javax.inject.Provider']]"
		[global::Android.Runtime.RegisterAttribute ("create", "(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)Lcom/aldevik/roktsdk/internal/requestutils/ExecuteRequestHandler_Factory;", "")]
		public static unsafe global::Com.Aldevik.Roktsdk.Internal.Requestutils.ExecuteRequestHandler_Factory? Create (global::JavaX.Inject.IProvider? apiProvider, global::JavaX.Inject.IProvider? schedulersProvider, global::JavaX.Inject.IProvider? initStatusProvider, global::JavaX.Inject.IProvider? applicationStateRepositoryProvider, global::JavaX.Inject.IProvider? loggerProvider, global::JavaX.Inject.IProvider? contextProvider, global::JavaX.Inject.IProvider? preferenceUtilProvider, global::JavaX.Inject.IProvider? diagnosticsHandlerProvider, global::JavaX.Inject.IProvider? eventRequestHandlerProvider)
		{
			// Static path: packs the same nine slots with no existing wrapper and lets the Java
			// create method build and return the factory.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [9];
				__args [0] = new JniArgumentValue ((apiProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) apiProvider).Handle);
				__args [1] = new JniArgumentValue ((schedulersProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) schedulersProvider).Handle);
				__args [2] = new JniArgumentValue ((initStatusProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) initStatusProvider).Handle);
				__args [3] = new JniArgumentValue ((applicationStateRepositoryProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) applicationStateRepositoryProvider).Handle);
				__args [4] = new JniArgumentValue ((loggerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) loggerProvider).Handle);
				__args [5] = new JniArgumentValue ((contextProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) contextProvider).Handle);
				__args [6] = new JniArgumentValue ((preferenceUtilProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) preferenceUtilProvider).Handle);
				__args [7] = new JniArgumentValue ((diagnosticsHandlerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) diagnosticsHandlerProvider).Handle);
				__args [8] = new JniArgumentValue ((eventRequestHandlerProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventRequestHandlerProvider).Handle);
			// Looks up create by name plus descriptor; the descriptor's return type names this
			// class, and slot 4, loggerProvider, fills the fifth Provider.
			var __rm = _members.StaticMethods.InvokeObjectMethod ("create.(Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;Ljavax/inject/Provider;)Lcom/aldevik/roktsdk/internal/requestutils/ExecuteRequestHandler_Factory;", __args);
				// Converts the returned local reference into a typed wrapper and takes ownership
				// of it; a null Java result yields null.
				return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Internal.Requestutils.ExecuteRequestHandler_Factory> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (apiProvider);
				global::System.GC.KeepAlive (schedulersProvider);
				global::System.GC.KeepAlive (initStatusProvider);
				global::System.GC.KeepAlive (applicationStateRepositoryProvider);
				global::System.GC.KeepAlive (loggerProvider);
				global::System.GC.KeepAlive (contextProvider);
				global::System.GC.KeepAlive (preferenceUtilProvider);
				global::System.GC.KeepAlive (diagnosticsHandlerProvider);
				global::System.GC.KeepAlive (eventRequestHandlerProvider);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.aldevik.roktsdk.internal.requestutils']/class[@name='ExecuteRequestHandler_Factory']/method[@name='get' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("get", "()Ljava/lang/Object;", "")]
		public unsafe global::Java.Lang.Object? Get ()
		{
			// Member key for get: no parameters and a java.lang.Object return, so the produced
			// type is not known to this wrapper.
			const string __id = "get.()Ljava/lang/Object;";
			// Calls get virtually on the Java object with no argument block, so the Java
			// implementation determines the result.
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// Wraps the result as Java.Lang.Object and takes ownership of the local reference; the
			// caller converts it to the expected type.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Static table binding the JNI class name to this managed type. All descriptors above are
		/// resolved against that class, so a mismatched name breaks every member.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/internal/requestutils/ExecuteRequestHandler_Factory", typeof (ExecuteRequestHandler_Factory));
	}
}
