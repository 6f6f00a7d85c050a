/*
 * Ties a Java class to a managed type that exposes no callable members, so .NET code can only hold
 * and pass on its instances. There is no public constructor, so wrappers come only from the
 * internal constructor given an existing Java reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Aldevik.Roktsdk.Internal.Util
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.aldevik.roktsdk.internal.util']/class[@name='ImageLoaderKt']"
	[global::Android.Runtime.Register("com/aldevik/roktsdk/internal/util/ImageLoaderKt", DoNotGenerateAcw = true)]
	public sealed class ImageLoaderKt : global::Java.Lang.Object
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
		/// The transfer value decides whether this wrapper takes ownership of javaReference or
		/// leaves it with the caller.
		/// </summary>
		internal ImageLoaderKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// class_ref and both threshold properties read this table, so the JNI class name must
		/// match the Java class exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/aldevik/roktsdk/internal/util/ImageLoaderKt", typeof (ImageLoaderKt));
	}
}
