namespace PeldeZo.Bindings.Droid {
    
    
    public class Resource : global::_Microsoft.Android.Resource.Designer.Resource {
        static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
    }
}
