/*
 * Exposes a Java Android SDK object and its nested Java types to C# by forwarding each member
 * through JNI. Every call builds an argument block, invokes the Java member named by a
 * "name.signature" key resolved through that type's static _members table, and then releases the
 * JNI local references it created. Aldevik.Instance reads the Java singleton, Init and
 * SetEnvironment configure it, and Execute or Execute2Step pass a view name with optional
 * attributes, placeholders and callbacks. Environment and its Prod, Stage, Test and Custom
 * subclasses supply the SetEnvironment argument, and AldevikEventType and UnloadReasons wrap Java
 * enum constants. The two invoker classes work in the other direction: they wrap Java callback
 * objects for managed callers, and they supply the static handlers Java calls to reach a managed
 * callback implementation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.Runtime;
using Java.Interop;
using Android.App;
using Java.Lang.Ref;
using Kotlin.Reflect;

namespace Com.Aldevik.Roktsdk {
	
	/// <summary>
	/// <para>The base Aldevik object.</para>
	/// </summary>
	/// <java-name>com/aldevik/roktsdk/Aldevik</java-name>
	[global::Android.Runtime.Register ("com/aldevik/roktsdk/Aldevik", DoNotGenerateAcw=true)]
	public sealed class Aldevik : global::Java.Lang.Object {
		/// <summary>
		/// <para>This is how the SDK is accessed after it has been initialized.</para>
		/// </summary>
		/// <java-name>INSTANCE</java-name>
		[global::Android.Runtime.Register ("INSTANCE")]
		public static global::Com.Aldevik.Roktsdk.Aldevik? Instance {
			// Each read fetches the Java static INSTANCE field again. The key pairs the field name
			// with its type descriptor. TransferLocalRef gives GetObject ownership of the local
			// reference returned by the field read, so no separate delete is needed. The return
			// type is nullable, so callers should check the result before calling Init or Execute
			// on it.
			get {
				const string __id = "INSTANCE.Lcom/aldevik/roktsdk/Aldevik;";
				return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik> (_members.StaticFields.GetObjectValue (__id).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		/// <summary>
		/// This is the JNI handle of the Aldevik Java class, taken from the shared _members table.
		/// The new modifier hides the base Java.Lang.Object member of the same name, so this type
		/// reports its own class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the static _members table makes base Java.Lang.Object operations on this
		/// instance resolve against the Aldevik Java class rather than java/lang/Object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this gives the Java.Lang.Object base the Java class handle
		/// and managed type that belong to this wrapper.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// This is the managed type recorded in _members, which is Aldevik itself.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java Aldevik reference. The transfer value says whether the wrapper
		/// takes over the passed reference. Because this constructor is internal, outside code
		/// obtains the object through Instance instead.
		/// </summary>
		internal Aldevik (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// These are member lookups for com/aldevik/roktsdk/Aldevik. Every "name.signature" key used in
		/// this class is resolved against this Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/Aldevik", typeof (global::Com.Aldevik.Roktsdk.Aldevik));

		/// <java-name>execute</java-name>
		[global::Android.Runtime.Register ("execute", "(Ljava/lang/String;Lcom/aldevik/roktsdk/Aldevik$AldevikCallback;)V", "")]
		public unsafe void Execute (string viewName, global::Com.Aldevik.Roktsdk.Aldevik.IAldevikCallback? callback)
		{
			// Converting viewName creates a JNI local reference that this method owns. The finally
			// block frees it, and that block runs even when the Java call throws.
			IntPtr native_viewName = JNIEnv.NewString (viewName);
			try {
				// stackalloc keeps the argument block on the stack only for this call. Slot order
				// must follow the descriptor: the String first, then the AldevikCallback.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_viewName);
				// A callback that is not a Java.Lang.Object subclass fails this cast with
				// InvalidCastException, so managed implementations of IAldevikCallback must derive
				// from Java.Lang.Object. A null callback goes to Java as a null reference.
				__args [1] = new JniArgumentValue ((object?) callback == null ? IntPtr.Zero : ((global::Java.Lang.Object) (object) callback).Handle);
				// The nonvirtual call runs exactly the Java execute overload that the key names.
				// In the key, execute is the method name and the descriptor
				// (Ljava/lang/String;Lcom/aldevik/roktsdk/Aldevik$AldevikCallback;)V means one
				// String argument and one callback argument with a void result.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("execute.(Ljava/lang/String;Lcom/aldevik/roktsdk/Aldevik$AldevikCallback;)V", this, __args);
			} finally {
				// Deleting the local reference right away keeps the thread's JNI local reference
				// table from growing when Execute is called many times within one native frame.
				JNIEnv.DeleteLocalRef (native_viewName);
				// KeepAlive keeps the callback wrapper reachable until the Java call has returned.
				// Without it, the garbage collector could finalize the wrapper while Java is still
				// using its handle.
				global::System.GC.KeepAlive (callback);
			}
		}

		/// <java-name>execute</java-name>
		[global::Android.Runtime.Register ("execute", "(Ljava/lang/String;Ljava/util/Map;Lcom/aldevik/roktsdk/Aldevik$AldevikCallback;)V", "")]
		public unsafe void Execute (string viewName, global::System.Collections.Generic.IDictionary<string, string>? attributes, global::Com.Aldevik.Roktsdk.Aldevik.IAldevikCallback? callback)
		{
			// This overload follows the same steps as the two-argument Execute and adds an
			// attributes map between the view name and the callback.
			IntPtr native_viewName = JNIEnv.NewString (viewName);
			// ToLocalJniHandle turns the managed dictionary into a Java map local reference.
			// attributes is declared nullable, and the finally block releases this handle just as
			// it releases native_viewName.
			IntPtr native_attributes = global::Android.Runtime.JavaDictionary<string,string>.ToLocalJniHandle (attributes);
			try {
				// There are three slots, in descriptor order: String, Map, AldevikCallback.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_viewName);
				__args [1] = new JniArgumentValue (native_attributes);
				__args [2] = new JniArgumentValue ((object?) callback == null ? IntPtr.Zero : ((global::Java.Lang.Object) (object) callback).Handle);
				// The key's descriptor includes Ljava/util/Map;, so this key resolves to the
				// three-parameter Java execute and not the two-parameter one above.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("execute.(Ljava/lang/String;Ljava/util/Map;Lcom/aldevik/roktsdk/Aldevik$AldevikCallback;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_viewName);
				JNIEnv.DeleteLocalRef (native_attributes);
				// The dictionary is kept reachable until after the Java call, in the same way as
				// the callback.
				global::System.GC.KeepAlive (attributes);
				global::System.GC.KeepAlive (callback);
			}
		}

		/// <java-name>execute</java-name>
		[global::Android.Runtime.Register ("execute", "(Ljava/lang/String;Ljava/util/Map;Lcom/aldevik/roktsdk/Aldevik$AldevikCallback;Ljava/util/Map;)V", "")]
		public unsafe void Execute (string viewName, global::System.Collections.Generic.IDictionary<string, string>? attributes, global::Com.Aldevik.Roktsdk.Aldevik.IAldevikCallback? callback, global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Ref.WeakReference> placeholders)
		{
			// Unlike attributes, placeholders is declared non-nullable. Its values are
			// java.lang.ref.WeakReference objects, so the map entries alone do not keep the
			// objects they refer to alive.
			IntPtr native_viewName = JNIEnv.NewString (viewName);
			IntPtr native_attributes = global::Android.Runtime.JavaDictionary<string,string>.ToLocalJniHandle (attributes);
			// Three local references now exist, and the finally block deletes each of them whether
			// or not the call succeeds.
			IntPtr native_placeholders = global::Android.Runtime.JavaDictionary<string,global::Java.Lang.Ref.WeakReference>.ToLocalJniHandle (placeholders);
			try {
				// There are four slots: String, Map, callback, Map. placeholders goes last to
				// match the descriptor's trailing Ljava/util/Map;.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_viewName);
				__args [1] = new JniArgumentValue (native_attributes);
				__args [2] = new JniArgumentValue ((object?) callback == null ? IntPtr.Zero : ((global::Java.Lang.Object) (object) callback).Handle);
				__args [3] = new JniArgumentValue (native_placeholders);
				// This key ends with two Map types around the callback, and that selects the
				// four-argument Java execute.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("execute.(Ljava/lang/String;Ljava/util/Map;Lcom/aldevik/roktsdk/Aldevik$AldevikCallback;Ljava/util/Map;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_viewName);
				JNIEnv.DeleteLocalRef (native_attributes);
				// The order of these deletions does not matter, because each handle is independent
				// and none is used after the call.
				JNIEnv.DeleteLocalRef (native_placeholders);
				global::System.GC.KeepAlive (attributes);
				global::System.GC.KeepAlive (callback);
				// All three managed arguments stay reachable until the finally block, so none of
				// their Java peers can be finalized during the call.
				global::System.GC.KeepAlive (placeholders);
			}
		}

		/// <java-name>execute2Step</java-name>
		[global::Android.Runtime.Register ("execute2Step", "(Ljava/lang/String;Lcom/aldevik/roktsdk/Aldevik$AldevikCallback;Lcom/aldevik/roktsdk/Aldevik$AldevikEventCallback;)V", "")]
		public unsafe void Execute2Step (string viewName, global::Com.Aldevik.Roktsdk.Aldevik.IAldevikCallback? callback, global::Com.Aldevik.Roktsdk.Aldevik.IAldevikEventCallback? aldevikEventCallback)
		{
			// This overload sends no attributes map. The Java execute2Step receives both an
			// AldevikCallback and an AldevikEventCallback after the view name.
			IntPtr native_viewName = JNIEnv.NewString (viewName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_viewName);
				__args [1] = new JniArgumentValue ((object?) callback == null ? IntPtr.Zero : ((global::Java.Lang.Object) (object) callback).Handle);
				// The event callback has the same requirement as callback: it must be a
				// Java.Lang.Object subclass, or the cast throws InvalidCastException. A null value
				// is sent as a null reference.
				__args [2] = new JniArgumentValue ((object?) aldevikEventCallback == null ? IntPtr.Zero : ((global::Java.Lang.Object) (object) aldevikEventCallback).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("execute2Step.(Ljava/lang/String;Lcom/aldevik/roktsdk/Aldevik$AldevikCallback;Lcom/aldevik/roktsdk/Aldevik$AldevikEventCallback;)V", this, __args);
			} finally {
				// Only viewName created a local reference here. The two callbacks are existing
				// peers, so they are only kept alive and not deleted.
				JNIEnv.DeleteLocalRef (native_viewName);
				global::System.GC.KeepAlive (callback);
				global::System.GC.KeepAlive (aldevikEventCallback);
			}
		}

		/// <java-name>execute2Step</java-name>
		[global::Android.Runtime.Register ("execute2Step", "(Ljava/lang/String;Ljava/util/Map;Lcom/aldevik/roktsdk/Aldevik$AldevikCallback;Lcom/aldevik/roktsdk/Aldevik$AldevikEventCallback;)V", "")]
		public unsafe void Execute2Step (string viewName, global::System.Collections.Generic.IDictionary<string, string>? attributes, global::Com.Aldevik.Roktsdk.Aldevik.IAldevikCallback? callback, global::Com.Aldevik.Roktsdk.Aldevik.IAldevikEventCallback? aldevikEventCallback)
		{
			IntPtr native_viewName = JNIEnv.NewString (viewName);
			IntPtr native_attributes = global::Android.Runtime.JavaDictionary<string,string>.ToLocalJniHandle (attributes);
			try {
				// There are four slots, in descriptor order: String, Map, AldevikCallback,
				// AldevikEventCallback.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_viewName);
				__args [1] = new JniArgumentValue (native_attributes);
				__args [2] = new JniArgumentValue ((object?) callback == null ? IntPtr.Zero : ((global::Java.Lang.Object) (object) callback).Handle);
				__args [3] = new JniArgumentValue ((object?) aldevikEventCallback == null ? IntPtr.Zero : ((global::Java.Lang.Object) (object) aldevikEventCallback).Handle);
				// The key names the execute2Step variant that takes a Map but no placeholders.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("execute2Step.(Ljava/lang/String;Ljava/util/Map;Lcom/aldevik/roktsdk/Aldevik$AldevikCallback;Lcom/aldevik/roktsdk/Aldevik$AldevikEventCallback;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_viewName);
				JNIEnv.DeleteLocalRef (native_attributes);
				global::System.GC.KeepAlive (attributes);
				global::System.GC.KeepAlive (callback);
				global::System.GC.KeepAlive (aldevikEventCallback);
			}
		}

		/// <java-name>execute2Step</java-name>
		[global::Android.Runtime.Register ("execute2Step", "(Ljava/lang/String;Ljava/util/Map;Lcom/aldevik/roktsdk/Aldevik$AldevikCallback;Ljava/util/Map;Lcom/aldevik/roktsdk/Aldevik$AldevikEventCallback;)V", "")]
		public unsafe void Execute2Step (string viewName, global::System.Collections.Generic.IDictionary<string, string>? attributes, global::Com.Aldevik.Roktsdk.Aldevik.IAldevikCallback? callback, global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Ref.WeakReference> placeholders, global::Com.Aldevik.Roktsdk.Aldevik.IAldevikEventCallback? aldevikEventCallback)
		{
			IntPtr native_viewName = JNIEnv.NewString (viewName);
			IntPtr native_attributes = global::Android.Runtime.JavaDictionary<string,string>.ToLocalJniHandle (attributes);
			IntPtr native_placeholders = global::Android.Runtime.JavaDictionary<string,global::Java.Lang.Ref.WeakReference>.ToLocalJniHandle (placeholders);
			try {
				// The five slots trace against the descriptor as 0 viewName String, 1 attributes
				// Map, 2 AldevikCallback, 3 placeholders Map, 4 AldevikEventCallback. Both maps
				// are plain IntPtr values, so swapping slots 1 and 3 would still compile and would
				// hand Java the wrong map.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_viewName);
				__args [1] = new JniArgumentValue (native_attributes);
				__args [2] = new JniArgumentValue ((object?) callback == null ? IntPtr.Zero : ((global::Java.Lang.Object) (object) callback).Handle);
				__args [3] = new JniArgumentValue (native_placeholders);
				__args [4] = new JniArgumentValue ((object?) aldevikEventCallback == null ? IntPtr.Zero : ((global::Java.Lang.Object) (object) aldevikEventCallback).Handle);
				// This key names the five-argument execute2Step. Its descriptor places the second
				// Map before the event callback, matching the slot order above.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("execute2Step.(Ljava/lang/String;Ljava/util/Map;Lcom/aldevik/roktsdk/Aldevik$AldevikCallback;Ljava/util/Map;Lcom/aldevik/roktsdk/Aldevik$AldevikEventCallback;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_viewName);
				JNIEnv.DeleteLocalRef (native_attributes);
				JNIEnv.DeleteLocalRef (native_placeholders);
				global::System.GC.KeepAlive (attributes);
				global::System.GC.KeepAlive (callback);
				global::System.GC.KeepAlive (placeholders);
				// Each managed argument passed to Java, including the placeholders dictionary, is
				// kept reachable until the call has finished.
				global::System.GC.KeepAlive (aldevikEventCallback);
			}
		}

		/// <summary>
		/// <para>This method initializes the Aldevik SDK.</para>
		/// </summary>
		/// <java-name>init</java-name>
		[global::Android.Runtime.Register ("init", "(Ljava/lang/String;Ljava/lang/String;Landroid/app/Activity;)V", "")]
		public unsafe void Init (string aldevikTagId, string? appVersion, global::Android.App.Activity activity)
		{
			// aldevikTagId and appVersion each become a JNI local reference before the try block.
			// appVersion is declared nullable, while aldevikTagId is not.
			IntPtr native_aldevikTagId = JNIEnv.NewString (aldevikTagId);
			IntPtr native_appVersion = JNIEnv.NewString (appVersion);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_aldevikTagId);
				__args [1] = new JniArgumentValue (native_appVersion);
				// activity is declared non-nullable but is still checked here. A null is sent to
				// Java as a null reference.
				__args [2] = new JniArgumentValue ((object?) activity == null ? IntPtr.Zero : ((global::Java.Lang.Object) activity).Handle);
				// The Activity type in this key's descriptor selects this Java init overload. The
				// Application overload below differs only in its third parameter type.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("init.(Ljava/lang/String;Ljava/lang/String;Landroid/app/Activity;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_aldevikTagId);
				JNIEnv.DeleteLocalRef (native_appVersion);
				// The Activity wrapper is kept alive until the Java call returns. The two strings
				// need no KeepAlive because Java received its own string objects.
				global::System.GC.KeepAlive (activity);
			}
		}

		/// <summary>
		/// <para>This method initializes the Aldevik SDK.</para>
		/// </summary>
		/// <java-name>init</java-name>
		[global::Android.Runtime.Register ("init", "(Ljava/lang/String;Ljava/lang/String;Landroid/app/Application;)V", "")]
		public unsafe void Init (string aldevikTagId, string? appVersion, global::Android.App.Application application)
		{
			// This converts the same two strings as the Activity overload. Only the third argument
			// and the descriptor differ.
			IntPtr native_aldevikTagId = JNIEnv.NewString (aldevikTagId);
			IntPtr native_appVersion = JNIEnv.NewString (appVersion);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_aldevikTagId);
				__args [1] = new JniArgumentValue (native_appVersion);
				__args [2] = new JniArgumentValue ((object?) application == null ? IntPtr.Zero : ((global::Java.Lang.Object) application).Handle);
				// Landroid/app/Application; in the key routes this call to the Java init overload
				// that takes an Application.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("init.(Ljava/lang/String;Ljava/lang/String;Landroid/app/Application;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_aldevikTagId);
				JNIEnv.DeleteLocalRef (native_appVersion);
				global::System.GC.KeepAlive (application);
			}
		}

		/// <summary>
		/// <para>This method sets which environment the SDK will run in</para>
		/// </summary>
		/// <java-name>setEnvironment</java-name>
		[global::Android.Runtime.Register ("setEnvironment", "(Lcom/aldevik/roktsdk/Aldevik$Environment;)V", "")]
		public unsafe void SetEnvironment (global::Com.Aldevik.Roktsdk.Aldevik.Environment environment)
		{
			// No local reference is created here because environment is already a Java peer. The
			// try block exists only so that the finally block can keep it alive.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Any Environment subclass instance is accepted, for example
				// Environment.Prod.Instance, Stage.Instance, Test.Instance or new
				// Environment.Custom(url).
				__args [0] = new JniArgumentValue ((object?) environment == null ? IntPtr.Zero : ((global::Java.Lang.Object) environment).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setEnvironment.(Lcom/aldevik/roktsdk/Aldevik$Environment;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (environment);
			}
		}

		/// <summary>
		/// <para>To enable/disable logging from the SDK.</para>
		/// </summary>
		/// <java-name>setLoggingEnabled</java-name>
		[global::Android.Runtime.Register ("setLoggingEnabled", "(Z)V", "")]
		public unsafe void SetLoggingEnabled (bool enable)
		{
			// No try or finally is needed here. The bool is placed directly in the JNI argument,
			// so there is no local reference to free and no managed object to keep alive.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (enable);
			// The key's (Z)V descriptor means one boolean argument and no result.
			_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setLoggingEnabled.(Z)V", this, __args);
		}

		/// <summary>
		/// <para>Valid parameters to pass into the setEnvironment method.</para>
		/// </summary>
		/// <java-name>com/aldevik/roktsdk/Aldevik$Environment</java-name>
		[global::Android.Runtime.Register ("com/aldevik/roktsdk/Aldevik$Environment", DoNotGenerateAcw=true)]
		public abstract class Environment : global::Java.Lang.Object {
			/// <summary>
			/// This is the handle of the Java Environment class. The new modifier hides
			/// Aldevik.class_ref inside this nested scope.
			/// </summary>
			internal new static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Base operations resolve against the Environment Java class. Each subclass overrides
			/// this again with its own table.
			/// </summary>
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

			/// <summary>
			/// Subclasses, including EnvironmentInvoker, use this constructor to wrap an existing
			/// Java Environment reference.
			/// </summary>
			protected Environment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/Aldevik$Environment", typeof (global::Com.Aldevik.Roktsdk.Aldevik.Environment));

			/// <summary>
			/// This constructor takes Kotlin's DefaultConstructorMarker. Because Environment is
			/// abstract, it can run only as part of a derived class's construction.
			/// </summary>
			[global::Android.Runtime.Register (".ctor", "(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", "")]
			public unsafe Environment (global::Kotlin.Jvm.Internal.DefaultConstructorMarker _constructor_marker) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A non-zero Handle means this object is already bound to a Java instance, so the
				// constructor returns without creating another one.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((object?) _constructor_marker == null ? IntPtr.Zero : ((global::Java.Lang.Object) _constructor_marker).Handle);
					// GetType() passes the runtime type, so creation targets the actual derived
					// class. The returned local reference is adopted on the next line.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", GetType (), __args);
					// SetHandle takes ownership of the local reference before FinishCreateInstance
					// runs. This binds the managed object to its Java peer before Java
					// construction completes.
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this, __args);
				} finally {
					// The marker is the only managed argument, so it is the only object that needs
					// to stay reachable through the call.
					global::System.GC.KeepAlive (_constructor_marker);
				}
			}

			/// <java-name>com/aldevik/roktsdk/Aldevik$Environment$Custom</java-name>
			[global::Android.Runtime.Register ("com/aldevik/roktsdk/Aldevik$Environment$Custom", DoNotGenerateAcw=true)]
			public sealed class Custom : global::Com.Aldevik.Roktsdk.Aldevik.Environment {
				/// <summary>
				/// This is the Custom Java class handle. Because it hides Environment.class_ref,
				/// code inside Custom sees its own class.
				/// </summary>
				internal new static IntPtr class_ref {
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

				/// <summary>
				/// Wraps a Java Custom reference that already exists. New instances come from the
				/// public url constructor.
				/// </summary>
				internal Custom (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

				static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/Aldevik$Environment$Custom", typeof (global::Com.Aldevik.Roktsdk.Aldevik.Environment.Custom));

				/// <summary>
				/// Builds a Java Custom environment that carries url, using the same two-step
				/// creation as the Environment constructor: start, bind the handle, finish.
				/// </summary>
				[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;)V", "")]
				public unsafe Custom (string url) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
				{
					if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
						return;

					// The url text is held in the new Java string, so the managed string needs no
					// KeepAlive. Only this local reference is freed in the finally block.
					IntPtr native_url = JNIEnv.NewString (url);
					try {
						JniArgumentValue* __args = stackalloc JniArgumentValue [1];
						__args [0] = new JniArgumentValue (native_url);
						var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", GetType (), __args);
						SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
						// FinishCreateInstance runs the Java constructor with the same argument
						// block, so native_url must stay valid until this line has finished.
						_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
					} finally {
						JNIEnv.DeleteLocalRef (native_url);
					}
				}

				/// <summary>
				/// <para>The URL where the Aldevik SDK will run against</para>
				/// </summary>
				/// <java-name>getUrl</java-name>
				public unsafe string Url {
					[global::Android.Runtime.Register ("getUrl", "()Ljava/lang/String;", "")]
					get {
						// Each read calls the Java getUrl method again; no value is cached on the
						// managed side.
						const string __id = "getUrl.()Ljava/lang/String;";
						var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
						// GetString converts the returned Java string and releases its local
						// reference. The trailing ! only silences the nullable warning and
						// performs no runtime check.
						return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
					}
				}

			}

			/// <java-name>com/aldevik/roktsdk/Aldevik$Environment$Prod</java-name>
			[global::Android.Runtime.Register ("com/aldevik/roktsdk/Aldevik$Environment$Prod", DoNotGenerateAcw=true)]
			public sealed class Prod : global::Com.Aldevik.Roktsdk.Aldevik.Environment {
				/// <java-name>INSTANCE</java-name>
				[global::Android.Runtime.Register ("INSTANCE")]
				public static global::Com.Aldevik.Roktsdk.Aldevik.Environment.Prod? Instance {
					// Prod has no public constructor. Its single instance is reached only through
					// the INSTANCE field, which is read again on every access.
					get {
						const string __id = "INSTANCE.Lcom/aldevik/roktsdk/Aldevik$Environment$Prod;";
						return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.Environment.Prod> (_members.StaticFields.GetObjectValue (__id).Handle, JniHandleOwnership.TransferLocalRef);
					}
				}
				/// <summary>
				/// This is the Prod Java class handle. It is separate from Environment.class_ref
				/// even though Prod derives from Environment.
				/// </summary>
				internal new static IntPtr class_ref {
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

				/// <summary>
				/// Wraps a Java Prod reference, such as the one returned by Instance.
				/// </summary>
				internal Prod (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

				/// <summary>
				/// This table is bound to the Prod Java class, so Instance's field key is looked up
				/// there and not on Environment.
				/// </summary>
				static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/Aldevik$Environment$Prod", typeof (global::Com.Aldevik.Roktsdk.Aldevik.Environment.Prod));

			}


			/// <java-name>com/aldevik/roktsdk/Aldevik$Environment$Stage</java-name>
			[global::Android.Runtime.Register ("com/aldevik/roktsdk/Aldevik$Environment$Stage", DoNotGenerateAcw=true)]
			public sealed class Stage : global::Com.Aldevik.Roktsdk.Aldevik.Environment {
				/// <java-name>INSTANCE</java-name>
				[global::Android.Runtime.Register ("INSTANCE")]
				public static global::Com.Aldevik.Roktsdk.Aldevik.Environment.Stage? Instance {
					// Like Prod, Stage is reached only through this static field read.
					// TransferLocalRef gives the field's local reference to the returned wrapper.
					get {
						const string __id = "INSTANCE.Lcom/aldevik/roktsdk/Aldevik$Environment$Stage;";
						return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.Environment.Stage> (_members.StaticFields.GetObjectValue (__id).Handle, JniHandleOwnership.TransferLocalRef);
					}
				}
				/// <summary>
				/// This is the Stage Java class handle, hiding the one inherited from Environment.
				/// </summary>
				internal new static IntPtr class_ref {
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

				/// <summary>
				/// Wraps a Java Stage reference. Outside code uses Instance instead, because this
				/// constructor is internal.
				/// </summary>
				internal Stage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

				/// <summary>
				/// This table is bound to the Stage Java class. JniPeerMembers and ThresholdClass
				/// above both read from it.
				/// </summary>
				static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/Aldevik$Environment$Stage", typeof (global::Com.Aldevik.Roktsdk.Aldevik.Environment.Stage));

			}


			/// <java-name>com/aldevik/roktsdk/Aldevik$Environment$Test</java-name>
			[global::Android.Runtime.Register ("com/aldevik/roktsdk/Aldevik$Environment$Test", DoNotGenerateAcw=true)]
			public sealed class Test : global::Com.Aldevik.Roktsdk.Aldevik.Environment {
				/// <java-name>INSTANCE</java-name>
				[global::Android.Runtime.Register ("INSTANCE")]
				public static global::Com.Aldevik.Roktsdk.Aldevik.Environment.Test? Instance {
					// The Test singleton is fetched fresh from its Java INSTANCE field on each
					// access. The result is nullable and should be checked before it is passed to
					// SetEnvironment.
					get {
						const string __id = "INSTANCE.Lcom/aldevik/roktsdk/Aldevik$Environment$Test;";
						return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.Environment.Test> (_members.StaticFields.GetObjectValue (__id).Handle, JniHandleOwnership.TransferLocalRef);
					}
				}
				/// <summary>
				/// This is the Test Java class handle, hiding Environment.class_ref within Test.
				/// </summary>
				internal new static IntPtr class_ref {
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

				/// <summary>
				/// Wraps a Java Test reference. Only code in this assembly can call this
				/// constructor.
				/// </summary>
				internal Test (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

				/// <summary>
				/// This table is bound to the Test Java class, so the INSTANCE key in Test.Instance
				/// resolves against it.
				/// </summary>
				static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/Aldevik$Environment$Test", typeof (global::Com.Aldevik.Roktsdk.Aldevik.Environment.Test));

			}

		}

		/// <summary>
		/// This class is registered under the same Java class name as Environment. It is a concrete
		/// subclass that can wrap a Java Environment object wherever a non-abstract managed type is
		/// needed, since Environment itself cannot be instantiated.
		/// </summary>
		[global::Android.Runtime.Register ("com/aldevik/roktsdk/Aldevik$Environment", DoNotGenerateAcw=true)]
		internal class EnvironmentInvoker : Environment {

			/// <summary>
			/// Passes the handle and ownership straight to Environment's protected wrapping
			/// constructor.
			/// </summary>
			public EnvironmentInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				// This table maps the Environment Java class to the invoker type.
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override global::System.Type ThresholdType {
				// ThresholdClass is inherited from Environment, whose table names the same Java
				// class. Only the managed type differs.
				get { return _members.ManagedPeerType; }
			}

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/Aldevik$Environment", typeof (global::Com.Aldevik.Roktsdk.Aldevik.EnvironmentInvoker));
		}

		/// <summary>
		/// <para>The primary callback for all Aldevik Events.</para>
		/// </summary>
		/// <java-name>com/aldevik/roktsdk/Aldevik$AldevikCallback</java-name>
		[global::Android.Runtime.Register ("com/aldevik/roktsdk/Aldevik$AldevikCallback", DoNotGenerateAcw=true)]
		internal class IAldevikCallbackInvoker : global::Java.Lang.Object, IAldevikCallback {
			/// <summary>
			/// This holds a global reference to the wrapped object's own runtime class, not the
			/// interface. Method IDs are looked up on it. The constructor creates it, and Dispose
			/// releases it.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// This is the AldevikCallback interface class itself. Validate uses it to check that a
			/// handle implements the interface.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override IntPtr ThresholdClass {
				// Unlike the classes above, this returns the per-instance class_ref. For each
				// wrapper, that is the concrete Java class behind it.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// This hides the base GetObject so that callers receive the wrapped object already
			/// typed as IAldevikCallback.
			/// </summary>
			public static new IAldevikCallback? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IAldevikCallback> (handle, transfer);
			}

			static IntPtr Validate (IntPtr handle)
			{
				// Any object whose class implements the Java interface passes this check. A handle
				// to a java.lang.String, for example, throws with that class name in the message.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Concat ("Unable to convert instance of type '", JNIEnv.GetClassNameFromInstance (handle), "' to type 'com.aldevik.roktsdk.Aldevik.AldevikCallback'."));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				// Zeroing the field after deletion means a second Dispose finds IntPtr.Zero and
				// does not delete the same global reference twice.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validate runs inside the base initializer. A handle whose object is not a
			/// AldevikCallback therefore throws InvalidCastException before the base constructor takes
			/// ownership of it.
			/// </summary>
			public IAldevikCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference. It is promoted to a global reference
				// so it outlives this JNI frame, and the local one is deleted at once.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// This is the connector named in the IAldevikCallback Register attribute. The runtime
			/// calls it when it registers native methods for a managed class that implements the
			/// interface. The static field keeps the delegate reachable for as long as Java may
			/// call through it.
			/// </summary>
			static Delegate? cb_onLoad;
			/// <summary>
			/// This is a per-instance cache of the onLoad method ID. It stays zero until the first
			/// OnLoad call.
			/// </summary>
			IntPtr id_onLoad;
			/// <summary>
			/// Creates the delegate once and reuses it on later calls. The cast picks a delegate
			/// type that matches n_OnLoad's two IntPtr parameters and void return.
			/// </summary>
			static Delegate GetOnLoadHandler ()
			{
				if (cb_onLoad == null)
					cb_onLoad = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnLoad);
				return cb_onLoad;
			}

			/// <summary>
			/// Java calls this when onLoad runs on the Java peer of a managed implementation.
			/// </summary>
			static void n_OnLoad (IntPtr jnienv, IntPtr native__this)
			{
				// DoNotTransfer leaves native__this owned by the JNI call. GetObject looks up the
				// managed object behind it, and the ! assumes that lookup succeeds.
				var __this = global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.IAldevikCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				__this.OnLoad ();
			}

			/// <summary>
			/// <para>Called when the placeholder session is created and ready to be shown.</para>
			/// </summary>
			/// <java-name>onLoad</java-name>
			public void OnLoad ()
			{
				// The method ID is found through the object's own class on first use and then
				// reused. A JNI method ID stays valid while its class is loaded, and the global
				// class_ref keeps that class loaded.
				if (id_onLoad == IntPtr.Zero)
					id_onLoad = JNIEnv.GetMethodID (class_ref, "onLoad", "()V");
				// CallVoidMethod dispatches virtually, so the Java object's own onLoad
				// implementation runs.
				JNIEnv.CallVoidMethod  (Handle, id_onLoad);
			}

			/// <summary>
			/// Static, so one delegate serves every managed implementation and stays reachable for
			/// as long as the process runs.
			/// </summary>
			static Delegate? cb_onShouldHideLoadingIndicator;
			IntPtr id_onShouldHideLoadingIndicator;
			/// <summary>
			/// Like GetOnLoadHandler, this creates the delegate lazily. The handler it wraps takes
			/// only the environment and this pointers.
			/// </summary>
			static Delegate GetOnShouldHideLoadingIndicatorHandler ()
			{
				if (cb_onShouldHideLoadingIndicator == null)
					cb_onShouldHideLoadingIndicator = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnShouldHideLoadingIndicator);
				return cb_onShouldHideLoadingIndicator;
			}

			/// <summary>
			/// This is the entry point from Java for onShouldHideLoadingIndicator. It forwards to
			/// the managed implementation found for native__this.
			/// </summary>
			static void n_OnShouldHideLoadingIndicator (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.IAldevikCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				__this.OnShouldHideLoadingIndicator ();
			}

			/// <summary>
			/// <para>Called when the loading indicator should be hidden.</para>
			/// </summary>
			/// <java-name>onShouldHideLoadingIndicator</java-name>
			public void OnShouldHideLoadingIndicator ()
			{
				// The ID is looked up once per wrapper. A second wrapper around a different Java
				// class performs its own lookup against that class.
				if (id_onShouldHideLoadingIndicator == IntPtr.Zero)
					id_onShouldHideLoadingIndicator = JNIEnv.GetMethodID (class_ref, "onShouldHideLoadingIndicator", "()V");
				JNIEnv.CallVoidMethod  (Handle, id_onShouldHideLoadingIndicator);
			}

			/// <summary>
			/// This delegate cache for onShouldShowLoadingIndicator follows the same once-only
			/// pattern as cb_onLoad.
			/// </summary>
			static Delegate? cb_onShouldShowLoadingIndicator;
			IntPtr id_onShouldShowLoadingIndicator;
			static Delegate GetOnShouldShowLoadingIndicatorHandler ()
			{
				if (cb_onShouldShowLoadingIndicator == null)
					cb_onShouldShowLoadingIndicator = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnShouldShowLoadingIndicator);
				return cb_onShouldShowLoadingIndicator;
			}

			/// <summary>
			/// The call comes from Java with no arguments beyond the receiver, so it is forwarded
			/// unchanged to the managed OnShouldShowLoadingIndicator.
			/// </summary>
			static void n_OnShouldShowLoadingIndicator (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.IAldevikCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				__this.OnShouldShowLoadingIndicator ();
			}

			/// <summary>
			/// <para>Called when the loading indicator should be shown.</para>
			/// </summary>
			/// <java-name>onShouldShowLoadingIndicator</java-name>
			public void OnShouldShowLoadingIndicator ()
			{
				// Lazy ID lookup followed by a virtual void call, the same as OnLoad but for
				// onShouldShowLoadingIndicator.
				if (id_onShouldShowLoadingIndicator == IntPtr.Zero)
					id_onShouldShowLoadingIndicator = JNIEnv.GetMethodID (class_ref, "onShouldShowLoadingIndicator", "()V");
				JNIEnv.CallVoidMethod  (Handle, id_onShouldShowLoadingIndicator);
			}

			static Delegate? cb_onUnload_Lcom_aldevik_roktsdk_Aldevik_UnloadReasons_;
			IntPtr id_onUnload_Lcom_aldevik_roktsdk_Aldevik_UnloadReasons_;
			/// <summary>
			/// The cast uses a delegate type with three IntPtr parameters, matching n_OnUnload's
			/// extra reason argument.
			/// </summary>
			static Delegate GetOnUnload_Lcom_aldevik_roktsdk_Aldevik_UnloadReasons_Handler ()
			{
				if (cb_onUnload_Lcom_aldevik_roktsdk_Aldevik_UnloadReasons_ == null)
					cb_onUnload_Lcom_aldevik_roktsdk_Aldevik_UnloadReasons_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnUnload_Lcom_aldevik_roktsdk_Aldevik_UnloadReasons_);
				return cb_onUnload_Lcom_aldevik_roktsdk_Aldevik_UnloadReasons_;
			}

			/// <summary>
			/// Here Java passes both the receiver and an UnloadReasons reference. Each is wrapped
			/// without taking ownership.
			/// </summary>
			static void n_OnUnload_Lcom_aldevik_roktsdk_Aldevik_UnloadReasons_ (IntPtr jnienv, IntPtr native__this, IntPtr native_reason)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.IAldevikCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// reason is wrapped with DoNotTransfer because the reference belongs to the JNI
				// call. The ! means a null reason is not checked before dispatch.
				var reason = global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons> (native_reason, JniHandleOwnership.DoNotTransfer)!;
				__this.OnUnload (reason);
			}

			/// <summary>
			/// <para>Called when the placeholder session is closed or deallocated.</para>
			/// </summary>
			/// <java-name>onUnload</java-name>
			public unsafe void OnUnload (global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons reason)
			{
				// The descriptor names the UnloadReasons parameter type, which GetMethodID needs
				// in order to find this exact onUnload.
				if (id_onUnload_Lcom_aldevik_roktsdk_Aldevik_UnloadReasons_ == IntPtr.Zero)
					id_onUnload_Lcom_aldevik_roktsdk_Aldevik_UnloadReasons_ = JNIEnv.GetMethodID (class_ref, "onUnload", "(Lcom/aldevik/roktsdk/Aldevik$UnloadReasons;)V");
				// This path uses the JNIEnv API, so its arguments are JValue rather than the
				// JniArgumentValue used by the _members calls.
				JValue* __args = stackalloc JValue [1];
				// A null reason is passed to Java as a null reference.
				__args [0] = new JValue ((object?) reason == null ? IntPtr.Zero : ((global::Java.Lang.Object) reason).Handle);
				JNIEnv.CallVoidMethod (Handle, id_onUnload_Lcom_aldevik_roktsdk_Aldevik_UnloadReasons_, __args);
			}

			/// <summary>
			/// This table is keyed to the Java interface and the invoker type. All instances share
			/// it, unlike the per-instance class_ref returned by ThresholdClass.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/Aldevik$AldevikCallback", typeof (global::Com.Aldevik.Roktsdk.Aldevik.IAldevikCallbackInvoker));
		}

		/// <summary>
		/// <para>Callback through which the SDK reports events to the client in 2-step mode.</para>
		/// </summary>
		/// <java-name>com/aldevik/roktsdk/Aldevik$AldevikEventCallback</java-name>
		[global::Android.Runtime.Register ("com/aldevik/roktsdk/Aldevik$AldevikEventCallback", DoNotGenerateAcw=true)]
		internal class IAldevikEventCallbackInvoker : global::Java.Lang.Object, IAldevikEventCallback {
			/// <summary>
			/// This holds a global reference to the concrete class of the wrapped event callback.
			/// The onEvent method ID is looked up on it and cached.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// This is the AldevikEventCallback interface class. Validate uses it in the
			/// IsInstanceOf check.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override IntPtr ThresholdClass {
				// This returns the per-instance concrete class and not the interface class,
				// matching IAldevikCallbackInvoker.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// This hides the base GetObject so that the result is typed as IAldevikEventCallback.
			/// </summary>
			public static new IAldevikEventCallback? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IAldevikEventCallback> (handle, transfer);
			}

			static IntPtr Validate (IntPtr handle)
			{
				// Objects that do not implement the Java interface are rejected here, before any
				// wrapper state exists.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Concat ("Unable to convert instance of type '", JNIEnv.GetClassNameFromInstance (handle), "' to type 'com.aldevik.roktsdk.Aldevik.AldevikEventCallback'."));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				// After release the field is set to zero, so repeated Dispose calls delete the
				// global reference only once.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// The constructor follows the same pattern as IAldevikCallbackInvoker. Validate throws
			/// InvalidCastException for an object that is not a AldevikEventCallback before the base
			/// constructor runs.
			/// </summary>
			public IAldevikEventCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// The local class reference is only an intermediate. The global copy is kept, and
				// the local one is freed straight away.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// This is the onEvent connector named in the IAldevikEventCallback Register attribute.
			/// The static field keeps the delegate reachable while Java may call it.
			/// </summary>
			static Delegate? cb_onEvent_Lcom_aldevik_roktsdk_Aldevik_AldevikEventType_Lcom_aldevik_roktsdk_Aldevik_AldevikEventHandler_;
			/// <summary>
			/// This is the cached onEvent method ID for this wrapper. It is filled on the first
			/// OnEvent call.
			/// </summary>
			IntPtr id_onEvent_Lcom_aldevik_roktsdk_Aldevik_AldevikEventType_Lcom_aldevik_roktsdk_Aldevik_AldevikEventHandler_;
			/// <summary>
			/// Creates the handler delegate once. Its delegate type takes four IntPtr values,
			/// matching n_OnEvent's receiver and two arguments.
			/// </summary>
			static Delegate GetOnEvent_Lcom_aldevik_roktsdk_Aldevik_AldevikEventType_Lcom_aldevik_roktsdk_Aldevik_AldevikEventHandler_Handler ()
			{
				if (cb_onEvent_Lcom_aldevik_roktsdk_Aldevik_AldevikEventType_Lcom_aldevik_roktsdk_Aldevik_AldevikEventHandler_ == null)
					cb_onEvent_Lcom_aldevik_roktsdk_Aldevik_AldevikEventType_Lcom_aldevik_roktsdk_Aldevik_AldevikEventHandler_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnEvent_Lcom_aldevik_roktsdk_Aldevik_AldevikEventType_Lcom_aldevik_roktsdk_Aldevik_AldevikEventHandler_);
				return cb_onEvent_Lcom_aldevik_roktsdk_Aldevik_AldevikEventType_Lcom_aldevik_roktsdk_Aldevik_AldevikEventHandler_;
			}

			/// <summary>
			/// Java enters here when onEvent runs on the peer of a managed IAldevikEventCallback.
			/// </summary>
			static void n_OnEvent_Lcom_aldevik_roktsdk_Aldevik_AldevikEventType_Lcom_aldevik_roktsdk_Aldevik_AldevikEventHandler_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventType, IntPtr native_aldevikEventHandler)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.IAldevikEventCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// Both arguments are wrapped with DoNotTransfer because the JNI frame still owns
				// them. Each ! skips a null check.
				var eventType = global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.AldevikEventType> (native_eventType, JniHandleOwnership.DoNotTransfer)!;
				var aldevikEventHandler = global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.AldevikEventHandler> (native_aldevikEventHandler, JniHandleOwnership.DoNotTransfer)!;
				// Control passes to the managed implementation, which receives both wrappers. It
				// can call SetFulfillmentAttributes on aldevikEventHandler.
				__this.OnEvent (eventType, aldevikEventHandler);
			}

			/// <summary>
			/// <para>Called whenever there is an event to be reported back to client.</para>
			/// </summary>
			/// <java-name>onEvent</java-name>
			public unsafe void OnEvent (global::Com.Aldevik.Roktsdk.Aldevik.AldevikEventType eventType, global::Com.Aldevik.Roktsdk.Aldevik.AldevikEventHandler aldevikEventHandler)
			{
				// The descriptor lists both parameter types, so GetMethodID finds the two-argument
				// onEvent on the object's class.
				if (id_onEvent_Lcom_aldevik_roktsdk_Aldevik_AldevikEventType_Lcom_aldevik_roktsdk_Aldevik_AldevikEventHandler_ == IntPtr.Zero)
					id_onEvent_Lcom_aldevik_roktsdk_Aldevik_AldevikEventType_Lcom_aldevik_roktsdk_Aldevik_AldevikEventHandler_ = JNIEnv.GetMethodID (class_ref, "onEvent", "(Lcom/aldevik/roktsdk/Aldevik$AldevikEventType;Lcom/aldevik/roktsdk/Aldevik$AldevikEventHandler;)V");
				JValue* __args = stackalloc JValue [2];
				// eventType is cast to Java.Lang.Object to read its Handle. A null value is sent
				// as a null reference.
				__args [0] = new JValue ((object?) eventType == null ? IntPtr.Zero : ((global::Java.Lang.Object) eventType).Handle);
				// AldevikEventHandler derives from Java.Lang.Object, so its Handle is read without
				// the cast used for eventType.
				__args [1] = new JValue ((object?) aldevikEventHandler == null ? IntPtr.Zero : aldevikEventHandler.Handle);
				JNIEnv.CallVoidMethod (Handle, id_onEvent_Lcom_aldevik_roktsdk_Aldevik_AldevikEventType_Lcom_aldevik_roktsdk_Aldevik_AldevikEventHandler_, __args);
			}

			/// <summary>
			/// This shared table maps the AldevikEventCallback interface to this invoker type.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/Aldevik$AldevikEventCallback", typeof (global::Com.Aldevik.Roktsdk.Aldevik.IAldevikEventCallbackInvoker));
		}

		/// <summary>
		/// <para>Type of event that could be reported back from SDK to client</para>
		/// </summary>
		/// <java-name>com/aldevik/roktsdk/Aldevik$AldevikEventType</java-name>
		[global::Android.Runtime.Register ("com/aldevik/roktsdk/Aldevik$AldevikEventType", DoNotGenerateAcw=true)]
		public sealed class AldevikEventType : global::Java.Lang.Enum {
			/// <java-name>FirstPositiveEngagement</java-name>
			[global::Android.Runtime.Register ("FirstPositiveEngagement")]
			public static global::Com.Aldevik.Roktsdk.Aldevik.AldevikEventType? FirstPositiveEngagement {
				// Reads the Java enum constant FirstPositiveEngagement on each access. It is the
				// only constant exposed here as a property, while Values() returns every constant
				// Java declares.
				get {
					const string __id = "FirstPositiveEngagement.Lcom/aldevik/roktsdk/Aldevik$AldevikEventType;";
					return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.AldevikEventType> (_members.StaticFields.GetObjectValue (__id).Handle, JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// This is the AldevikEventType Java class handle, hiding Aldevik.class_ref in this
			/// nested type.
			/// </summary>
			internal new static IntPtr class_ref {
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

			/// <summary>
			/// Enum constants come only from Java. This constructor just wraps a reference to one
			/// of them.
			/// </summary>
			internal AldevikEventType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// This table is bound to the Java enum class. The field read, valueOf and values all
			/// resolve against it.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/Aldevik$AldevikEventType", typeof (global::Com.Aldevik.Roktsdk.Aldevik.AldevikEventType));

			/// <summary>
			/// <para>Returns the enum constant of this type with the specified name.</para>
			/// </summary>
			/// <java-name>valueOf</java-name>
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/aldevik/roktsdk/Aldevik$AldevikEventType;", "")]
			public static unsafe global::Com.Aldevik.Roktsdk.Aldevik.AldevikEventType? ValueOf (string value)
			{
				// Java's enum valueOf matches exact constant names.
				// ValueOf("FirstPositiveEngagement") returns the same constant as the property,
				// while an unknown name makes Java throw instead of returning null.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/aldevik/roktsdk/Aldevik$AldevikEventType;", __args);
					// TransferLocalRef gives the returned local reference to the wrapper, so the
					// finally block only needs to delete the argument string.
					return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.AldevikEventType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// <para>Returns an array containing the constants of this enum type, in the order they are declared.</para>
			/// </summary>
			/// <java-name>values</java-name>
			[global::Android.Runtime.Register ("values", "()[Lcom/aldevik/roktsdk/Aldevik$AldevikEventType;", "")]
			public static unsafe global::Com.Aldevik.Roktsdk.Aldevik.AldevikEventType?[]? Values ()
			{
				// GetArray converts the returned Java array into a managed array of
				// AldevikEventType wrappers and takes ownership of the array's local reference.
				// The order follows the Java declaration order.
				return (global::Com.Aldevik.Roktsdk.Aldevik.AldevikEventType?[]?) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/aldevik/roktsdk/Aldevik$AldevikEventType;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Aldevik.Roktsdk.Aldevik.AldevikEventType));
			}
		}

		/// <java-name>com/aldevik/roktsdk/Aldevik$AldevikEventHandler</java-name>
		[global::Android.Runtime.Register ("com/aldevik/roktsdk/Aldevik$AldevikEventHandler", DoNotGenerateAcw=true)]
		public sealed class AldevikEventHandler : global::Java.Lang.Object {
			/// <summary>
			/// This is the AldevikEventHandler Java class handle, hiding the one declared on
			/// Aldevik.
			/// </summary>
			internal new static IntPtr class_ref {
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

			/// <summary>
			/// Wraps a handler that Java created, such as the one passed to n_OnEvent.
			/// </summary>
			internal AldevikEventHandler (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// This table is bound to the Java AldevikEventHandler class. Its constructor and
			/// SetFulfillmentAttributes resolve through it.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/Aldevik$AldevikEventHandler", typeof (global::Com.Aldevik.Roktsdk.Aldevik.AldevikEventHandler));

			/// <summary>
			/// Builds a Java AldevikEventHandler around a Kotlin function reference. eventSender
			/// must be a Java.Lang.Object subclass, or the cast below throws InvalidCastException.
			/// </summary>
			[global::Android.Runtime.Register (".ctor", "(Lkotlin/reflect/KFunction;)V", "")]
			public unsafe AldevikEventHandler (global::Kotlin.Reflect.IKFunction eventSender) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// If this object is already bound to a Java instance, it returns without creating
				// another one, as the Environment constructor does.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((object?) eventSender == null ? IntPtr.Zero : ((global::Java.Lang.Object) eventSender).Handle);
					// Creation follows the same steps as the Environment constructor: start with
					// the runtime type, adopt the handle, then finish.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Lkotlin/reflect/KFunction;)V", GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Lkotlin/reflect/KFunction;)V", this, __args);
				} finally {
					// eventSender stays reachable until the Java constructor has received its
					// handle.
					global::System.GC.KeepAlive (eventSender);
				}
			}

			/// <java-name>setFulfillmentAttributes</java-name>
			[global::Android.Runtime.Register ("setFulfillmentAttributes", "(Ljava/util/Map;)V", "")]
			public unsafe void SetFulfillmentAttributes (global::System.Collections.Generic.IDictionary<string, string>? attributes)
			{
				// attributes becomes a Java map local reference, which the finally block deletes
				// after the call.
				IntPtr native_attributes = global::Android.Runtime.JavaDictionary<string,string>.ToLocalJniHandle (attributes);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_attributes);
					// The (Ljava/util/Map;)V descriptor passes one map and returns nothing to the
					// caller.
					_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setFulfillmentAttributes.(Ljava/util/Map;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_attributes);
					global::System.GC.KeepAlive (attributes);
				}
			}

		}

		/// <summary>
		/// <para>Valid parameters to pass in an unload call</para>
		/// </summary>
		/// <java-name>com/aldevik/roktsdk/Aldevik$UnloadReasons</java-name>
		[global::Android.Runtime.Register ("com/aldevik/roktsdk/Aldevik$UnloadReasons", DoNotGenerateAcw=true)]
		public sealed class UnloadReasons : global::Java.Lang.Enum {
			/// <java-name>FINISHED</java-name>
			[global::Android.Runtime.Register ("FINISHED")]
			public static global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons? Finished {
				// Six constants are exposed: Finished, NetworkError, NoOffers, NoWidget, Timeout
				// and Unknown. Each property reads its Java static field again on every access.
				get {
					const string __id = "FINISHED.Lcom/aldevik/roktsdk/Aldevik$UnloadReasons;";
					return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons> (_members.StaticFields.GetObjectValue (__id).Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <java-name>NETWORK_ERROR</java-name>
			[global::Android.Runtime.Register ("NETWORK_ERROR")]
			public static global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons? NetworkError {
				// The Java constant name is NETWORK_ERROR. The managed property uses Pascal case,
				// but the field key must keep the Java spelling.
				get {
					const string __id = "NETWORK_ERROR.Lcom/aldevik/roktsdk/Aldevik$UnloadReasons;";
					return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons> (_members.StaticFields.GetObjectValue (__id).Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <java-name>NO_OFFERS</java-name>
			[global::Android.Runtime.Register ("NO_OFFERS")]
			public static global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons? NoOffers {
				// Reads NO_OFFERS. The key's descriptor names UnloadReasons as the field type, and
				// the field lookup needs it.
				get {
					const string __id = "NO_OFFERS.Lcom/aldevik/roktsdk/Aldevik$UnloadReasons;";
					return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons> (_members.StaticFields.GetObjectValue (__id).Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <java-name>NO_WIDGET</java-name>
			[global::Android.Runtime.Register ("NO_WIDGET")]
			public static global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons? NoWidget {
				// Reads NO_WIDGET and hands its local reference to the returned wrapper.
				get {
					const string __id = "NO_WIDGET.Lcom/aldevik/roktsdk/Aldevik$UnloadReasons;";
					return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons> (_members.StaticFields.GetObjectValue (__id).Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <java-name>TIMEOUT</java-name>
			[global::Android.Runtime.Register ("TIMEOUT")]
			public static global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons? Timeout {
				// Reads the TIMEOUT constant from the UnloadReasons Java class.
				get {
					const string __id = "TIMEOUT.Lcom/aldevik/roktsdk/Aldevik$UnloadReasons;";
					return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons> (_members.StaticFields.GetObjectValue (__id).Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <java-name>UNKNOWN</java-name>
			[global::Android.Runtime.Register ("UNKNOWN")]
			public static global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons? Unknown {
				// Reads UNKNOWN. Like the others, the result is nullable and should be checked.
				get {
					const string __id = "UNKNOWN.Lcom/aldevik/roktsdk/Aldevik$UnloadReasons;";
					return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons> (_members.StaticFields.GetObjectValue (__id).Handle, JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// This is the UnloadReasons Java class handle, hiding Aldevik.class_ref within this
			/// enum.
			/// </summary>
			internal new static IntPtr class_ref {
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

			/// <summary>
			/// Wraps a constant that Java supplies, for example the reason argument in n_OnUnload.
			/// </summary>
			internal UnloadReasons (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// This table is bound to the UnloadReasons Java enum. Every field key, valueOf and
			/// values resolve against it.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/Aldevik$UnloadReasons", typeof (global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons));

			/// <summary>
			/// <para>Returns the enum constant of this type with the specified name.</para>
			/// </summary>
			/// <java-name>valueOf</java-name>
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/aldevik/roktsdk/Aldevik$UnloadReasons;", "")]
			public static unsafe global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons? ValueOf (string value)
			{
				// Names must match the Java constants exactly. ValueOf("NO_OFFERS") returns the
				// same constant as NoOffers, while ValueOf("NoOffers") makes Java throw, because
				// the managed property name is not the Java name.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/aldevik/roktsdk/Aldevik$UnloadReasons;", __args);
					// The wrapper takes ownership of the result's local reference. Only the
					// argument string is deleted in the finally block.
					return global::Java.Lang.Object.GetObject<global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// <para>Returns an array containing the constants of this enum type, in the order they are declared.</para>
			/// </summary>
			/// <java-name>values</java-name>
			[global::Android.Runtime.Register ("values", "()[Lcom/aldevik/roktsdk/Aldevik$UnloadReasons;", "")]
			public static unsafe global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons?[]? Values ()
			{
				// Converts Java's values() array into a managed UnloadReasons array in declaration
				// order and takes ownership of the array's local reference.
				return (global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons?[]?) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/aldevik/roktsdk/Aldevik$UnloadReasons;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons));
			}
		}

		/// <summary>
		/// The third argument names the invoker type that wraps Java objects implementing
		/// AldevikCallback. Each member's connector string names the GetXxxHandler method, this type
		/// and the assembly PeldeZo.Bindings.Droid. The runtime resolves all of these by name,
		/// so renaming the invoker, its handlers or the assembly breaks both wrapping and callback
		/// registration.
		/// </summary>
		[global::Android.Runtime.Register ("com/aldevik/roktsdk/Aldevik$AldevikCallback", "", "Com.Aldevik.Roktsdk.Aldevik/IAldevikCallbackInvoker")]
		public interface IAldevikCallback : IJavaObject, IDisposable, IJavaPeerable {
			/// <summary>
			/// <para>Called when the placeholder session is created and ready to be shown.</para>
			/// </summary>
			/// <java-name>onLoad</java-name>
			[global::Android.Runtime.Register ("onLoad", "()V", "GetOnLoadHandler:Com.Aldevik.Roktsdk.Aldevik/IAldevikCallbackInvoker, PeldeZo.Bindings.Droid")]
			void OnLoad ();

			/// <summary>
			/// <para>Called when the loading indicator should be hidden.</para>
			/// </summary>
			/// <java-name>onShouldHideLoadingIndicator</java-name>
			[global::Android.Runtime.Register ("onShouldHideLoadingIndicator", "()V", "GetOnShouldHideLoadingIndicatorHandler:Com.Aldevik.Roktsdk.Aldevik/IAldevikCallbackInvoker, PeldeZo.Bindings.Droid")]
			void OnShouldHideLoadingIndicator ();

			/// <summary>
			/// <para>Called when the loading indicator should be shown.</para>
			/// </summary>
			/// <java-name>onShouldShowLoadingIndicator</java-name>
			[global::Android.Runtime.Register ("onShouldShowLoadingIndicator", "()V", "GetOnShouldShowLoadingIndicatorHandler:Com.Aldevik.Roktsdk.Aldevik/IAldevikCallbackInvoker, PeldeZo.Bindings.Droid")]
			void OnShouldShowLoadingIndicator ();

			/// <summary>
			/// <para>Called when the placeholder session is closed or deallocated.</para>
			/// </summary>
			/// <java-name>onUnload</java-name>
			[global::Android.Runtime.Register ("onUnload", "(Lcom/aldevik/roktsdk/Aldevik$UnloadReasons;)V", "GetOnUnload_Lcom_aldevik_roktsdk_Aldevik_UnloadReasons_Handler:Com.Aldevik.Roktsdk.Aldevik/IAldevikCallbackInvoker, PeldeZo.Bindings.Droid")]
			void OnUnload (global::Com.Aldevik.Roktsdk.Aldevik.UnloadReasons reason);

		}

		/// <summary>
		/// This names the invoker type that wraps Java objects implementing AldevikEventCallback. The
		/// onEvent connector names its handler, this type and the assembly, so those names must
		/// stay in step with the invoker.
		/// </summary>
		[global::Android.Runtime.Register ("com/aldevik/roktsdk/Aldevik$AldevikEventCallback", "", "Com.Aldevik.Roktsdk.Aldevik/IAldevikEventCallbackInvoker")]
		public interface IAldevikEventCallback : IJavaObject, IDisposable, IJavaPeerable {
			/// <summary>
			/// <para>Called whenever there is an event to be reported back to client.</para>
			/// </summary>
			/// <java-name>onEvent</java-name>
			[global::Android.Runtime.Register ("onEvent", "(Lcom/aldevik/roktsdk/Aldevik$AldevikEventType;Lcom/aldevik/roktsdk/Aldevik$AldevikEventHandler;)V", "GetOnEvent_Lcom_aldevik_roktsdk_Aldevik_AldevikEventType_Lcom_aldevik_roktsdk_Aldevik_AldevikEventHandler_Handler:Com.Aldevik.Roktsdk.Aldevik/IAldevikEventCallbackInvoker, PeldeZo.Bindings.Droid")]
			void OnEvent (global::Com.Aldevik.Roktsdk.Aldevik.AldevikEventType eventType, global::Com.Aldevik.Roktsdk.Aldevik.AldevikEventHandler aldevikEventHandler);

		}
	}
}
