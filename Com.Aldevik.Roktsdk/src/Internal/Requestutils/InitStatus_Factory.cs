/*
 * Wraps a Java Dagger factory that needs no dependencies and also serves as a javax.inject
 * Provider. It can be built directly or through the static Create. The static NewInstance skips
 * the factory and returns a Java object from newInstance without any factory instance, while Get
 * on a factory asks Java for its product. Because it implements IProvider, an instance can be
 * passed as initStatusProvider to the init and execute request handler factories.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Aldevik.Roktsdk.Internal.Requestutils
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.aldevik.roktsdk.internal.requestutils']/class[@name='InitStatus_Factory']"
	[global::Android.Runtime.RegisterAttribute ("com/aldevik/roktsdk/internal/requestutils/InitStatus_Factory", DoNotGenerateAcw = true)]
	public sealed class InitStatus_Factory : global::Java.Lang.Object, global::Dagger.Internal.IFactory, global::JavaX.Inject.IProvider {
		/// <summary>
		/// Java class handle from _members, read on every access.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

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

		internal InitStatus_Factory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.aldevik.roktsdk.internal.requestutils']/class[@name='InitStatus_Factory']/constructor[@name='InitStatus_Factory' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		public unsafe InitStatus_Factory () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle after the base call means a Java object is already attached, so
			// construction stops here.
			if (Handle != IntPtr.Zero)
				return;

			// There are no arguments, so null is passed instead of an argument block and no
			// providers need to be kept alive.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			// Takes ownership of the new local reference before FinishCreateInstance, which is
			// given this.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.aldevik.roktsdk.internal.requestutils']/class[@name='InitStatus_Factory']/method[@name='create' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("create", "()Lcom/aldevik/roktsdk/internal/requestutils/InitStatus_Factory;", "")]
		public static unsafe global::Com.Aldevik.Roktsdk.Internal.Requestutils.InitStatus_Factory? Create ()
		{
			// The static create takes no arguments and returns a factory; only the descriptor
			// identifies it.
			var __rm = _members.StaticMethods.InvokeObjectMethod ("create.()Lcom/aldevik/roktsdk/internal/requestutils/InitStatus_Factory;", null);
			// A null Java result comes back as null; otherwise the wrapper owns the returned
			// reference.
			return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Internal.Requestutils.InitStatus_Factory> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.aldevik.roktsdk.internal.requestutils']/class[@name='InitStatus_Factory']/method[@name='get' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("get", "()Ljava/lang/Object;", "")]
		public unsafe global::Java.Lang.Object? Get ()
		{
			const string __id = "get.()Ljava/lang/Object;";
			// Virtual call, so the Java get implementation decides the returned object.
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.aldevik.roktsdk.internal.requestutils']/class[@name='InitStatus_Factory']/method[@name='newInstance' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("newInstance", "()Ljava/lang/Object;", "")]
		public static unsafe global::Java.Lang.Object? NewInstance ()
		{
			// The static newInstance needs no factory instance; its result is typed only as
			// java.lang.Object.
			var __rm = _members.StaticMethods.InvokeObjectMethod ("newInstance.()Ljava/lang/Object;", null);
			// Callers must convert the untyped result themselves.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Binds the JNI class name to this managed type for all constructor and method lookups.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/internal/requestutils/InitStatus_Factory", typeof (InitStatus_Factory));
	}
}
