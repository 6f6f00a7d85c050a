/*
 * Wraps a Java factory class that takes one javax.inject provider, returns objects through get,
 * and has a static newInstance that builds an object straight from a boolean. All calls resolve
 * through the static _members table by name and JNI signature. Instances come from the public
 * constructor (a new Java object), from Create (the Java static factory's result), or from the
 * internal constructor around an existing reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Aldevik.Roktsdk.Internal.Util
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.aldevik.roktsdk.internal.util']/class[@name='Logger_Factory']"
	[global::Android.Runtime.Register("com/aldevik/roktsdk/internal/util/Logger_Factory", DoNotGenerateAcw = true)]
	public sealed class Logger_Factory : global::Java.Lang.Object, global::Dagger.Internal.IFactory, global::JavaX.Inject.IProvider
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
		/// Wraps an existing Java reference. The transfer value says who owns it afterwards.
		/// </summary>
		internal Logger_Factory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/internal/util/Logger_Factory", typeof (Logger_Factory));

		/// <summary>
		/// A null provider reaches Java as null. A non-null provider must be a Java.Lang.Object,
		/// because its handle is read through a cast.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Ljavax/inject/Provider;)V", "")]
		public unsafe Logger_Factory (global::JavaX.Inject.IProvider? debugBuildProvider) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object is already attached, so no second one is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((debugBuildProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) debugBuildProvider).Handle);
				// SetHandle comes between the start and finish steps so the wrapper owns the new
				// local reference before the finish step runs.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljavax/inject/Provider;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljavax/inject/Provider;)V", this, __args);
			} finally {
				// Keeps the provider wrapper alive until the JNI calls finish, including when they
				// throw, because only its raw handle sits in __args.
				global::System.GC.KeepAlive (debugBuildProvider);
			}
		}

		[global::Android.Runtime.Register ("create", "(Ljavax/inject/Provider;)Lcom/aldevik/roktsdk/internal/util/Logger_Factory;", "")]
		public static unsafe global::Com.Aldevik.Roktsdk.Internal.Util.Logger_Factory? Create (global::JavaX.Inject.IProvider? debugBuildProvider)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((debugBuildProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) debugBuildProvider).Handle);
				// The key is the method name, a dot and the signature. Its return type is this
				// factory class, which matches the GetObject call below.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("create.(Ljavax/inject/Provider;)Lcom/aldevik/roktsdk/internal/util/Logger_Factory;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Internal.Util.Logger_Factory> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (debugBuildProvider);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.aldevik.roktsdk.internal.util']/class[@name='Logger_Factory']/method[@name='get' and count(parameter)=0]"
		[global::Android.Runtime.Register ("get", "()Ljava/lang/Object;", "")]
		public unsafe global::Java.Lang.Object? Get ()
		{
			const string __id = "get.()Ljava/lang/Object;";
			// Dispatches get to the implementation of the attached Java object's class.
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.aldevik.roktsdk.internal.util']/class[@name='Logger_Factory']/method[@name='newInstance' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("newInstance", "(Z)Ljava/lang/Object;", "")]
		public static unsafe global::Java.Lang.Object? NewInstance (bool debugBuild)
		{
			// The Z in the signature is a Java boolean, and JniArgumentValue(bool) packs
			// debugBuild as one. No try/finally is needed because no object reference is passed.
			const string __id = "newInstance.(Z)Ljava/lang/Object;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (debugBuild);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// The product comes back as plain java.lang.Object, so callers must convert it
			// themselves.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}
}
