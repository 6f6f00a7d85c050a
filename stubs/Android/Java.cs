// Stand-in for the Android host: java.lang, java.lang.ref and java.net peers, and the Kotlin,
// Dagger and javax.inject types that bindings name. Peers are plain managed objects whose Java
// handle is always zero (there is no Java VM).
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) => Handle = handle;

        public IntPtr Handle { get; private set; }
        public virtual JniPeerMembers JniPeerMembers => null;
        protected virtual IntPtr ThresholdClass => IntPtr.Zero;
        protected virtual Type ThresholdType => GetType();

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) => Handle = value;

        /// <summary>Wraps a Java handle in its managed peer; no handle names an object here.</summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class => null;
        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class => null;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) => Handle = IntPtr.Zero;
    }

    public abstract class Enum : Object
    {
        protected Enum(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public sealed class String : Object
    {
        readonly string _value;
        public String(string value) => _value = value;
        public override string ToString() => _value;
    }
}

namespace Java.Lang.Ref
{
    public class WeakReference : Java.Lang.Object
    {
        public WeakReference(Java.Lang.Object referent) { }
    }
}

namespace Java.Net
{
    public class URL : Java.Lang.Object
    {
        readonly Uri _uri;

        // A malformed spec throws.
        public URL(string spec) => _uri = new Uri(spec);

        public string Protocol => _uri.Scheme;
        public string Host => _uri.Host;
    }
}

namespace Kotlin.Jvm.Internal
{
    public sealed class DefaultConstructorMarker : Java.Lang.Object { }
}

namespace Kotlin.Reflect
{
    public interface IKFunction : IJavaObject { }
}

namespace Dagger.Internal
{
    public interface IFactory : IJavaObject { }
}

namespace JavaX.Inject
{
    public interface IProvider : IJavaObject { }
}
