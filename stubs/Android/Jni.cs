// Stand-in for the Android host: the JNI layer (Java.Interop, Android.Runtime) that generated
// bindings call. There is no Java VM, so every JNI call finds no Java object: handles are zero,
// static fields and method results read as null or default, and calls on Java objects do nothing.

namespace Java.Interop
{
    public interface IJavaPeerable { }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute(string name) { }
    }

    public readonly struct JniObjectReference
    {
        public IntPtr Handle => IntPtr.Zero;
    }

    public readonly struct JniArgumentValue
    {
        public JniArgumentValue(IntPtr value) { }
        public JniArgumentValue(bool value) { }
    }

    public sealed class JniType
    {
        public JniObjectReference PeerReference => default;
    }

    /// <summary>Member lookups of one bound Java class; there is no class to find.</summary>
    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType) => ManagedPeerType = managedPeerType;

        public Type ManagedPeerType { get; }
        public JniType JniPeerType { get; } = new JniType();
        public JniInstanceMethods InstanceMethods { get; } = new JniInstanceMethods();
        public JniStaticMethods StaticMethods { get; } = new JniStaticMethods();
        public JniStaticFields StaticFields { get; } = new JniStaticFields();
    }

    public sealed unsafe class JniInstanceMethods
    {
        public JniObjectReference StartCreateInstance(string signature, Type declaringType, JniArgumentValue* parameters) => default;
        public void FinishCreateInstance(string signature, IJavaPeerable self, JniArgumentValue* parameters) { }
        public void InvokeNonvirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { }
        public JniObjectReference InvokeNonvirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;
        public JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;
    }

    public sealed unsafe class JniStaticMethods
    {
        public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => default;
    }

    public sealed class JniStaticFields
    {
        public JniObjectReference GetObjectValue(string encodedMember) => default;
    }
}

namespace Android.Runtime
{
    public interface IJavaObject { }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { }
        public RegisterAttribute(string name, string signature, string connector) { }
        public bool DoNotGenerateAcw { get; set; }
    }

    public class XAPeerMembers : Java.Interop.JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
    }

    public readonly struct JValue
    {
        public JValue(int value) { }
        public JValue(IntPtr value) { }
    }

    public static unsafe class JNIEnv
    {
        public static IntPtr NewString(string text) => IntPtr.Zero;
        public static string GetString(IntPtr handle, JniHandleOwnership transfer) => null;
        public static Array GetArray(IntPtr handle, JniHandleOwnership transfer, Type elementType) => null;
        public static IntPtr NewGlobalRef(IntPtr handle) => IntPtr.Zero;
        public static void DeleteLocalRef(IntPtr handle) { }
        public static void DeleteGlobalRef(IntPtr handle) { }
        public static IntPtr GetObjectClass(IntPtr handle) => IntPtr.Zero;
        public static bool IsInstanceOf(IntPtr handle, IntPtr klass) => false;
        public static string GetClassNameFromInstance(IntPtr handle) => null;
        public static IntPtr FindClass(Type type) => IntPtr.Zero;
        public static IntPtr GetMethodID(IntPtr klass, string name, string signature) => IntPtr.Zero;
        public static IntPtr GetFieldID(IntPtr klass, string name, string signature) => IntPtr.Zero;
        public static void SetField(IntPtr handle, IntPtr fieldId, int value) { }
        public static void CallVoidMethod(IntPtr handle, IntPtr methodId) { }
        public static void CallVoidMethod(IntPtr handle, IntPtr methodId, JValue* parameters) { }
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// Returns the delegate unchanged, while Xamarin.Android wraps it so that an exception
        /// thrown inside reaches the runtime's unhandled-exception handling.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static class JavaDictionary<K, V>
    {
        public static IntPtr ToLocalJniHandle(IDictionary<K, V> dictionary) => IntPtr.Zero;
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Does nothing here, while the Android runtime updates the app's resource id values.
        /// </summary>
        public static void UpdateIdValues() { }
    }
}

namespace _Microsoft.Android.Resource.Designer
{
    /// <summary>Base of the generated Resource classes; there are no Android resources here.</summary>
    public class Resource { }
}

// The marshal delegates that the binding generator adds beside its output.
public delegate void _JniMarshal_PP_V(IntPtr jnienv, IntPtr klass);
public delegate void _JniMarshal_PPI_V(IntPtr jnienv, IntPtr klass, int p0);
public delegate void _JniMarshal_PPL_V(IntPtr jnienv, IntPtr klass, IntPtr p0);
public delegate void _JniMarshal_PPLL_V(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
public delegate void _JniMarshal_PPIIII_V(IntPtr jnienv, IntPtr klass, int p0, int p1, int p2, int p3);
