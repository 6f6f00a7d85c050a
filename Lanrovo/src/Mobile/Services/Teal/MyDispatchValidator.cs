using Android.OS;
using Tealium;

#nullable enable
namespace Lanrovo.Mobile.Services.Teal
{
    /// <summary>
    /// Gives the same answer for every dispatch. With the defaults, no dispatch is dropped or
    /// queued.
    /// </summary>
    public class MyDispatchValidator : IDispatchValidator
    {
        private readonly bool drop;
        private readonly bool queue;

        public string Name => "MyDispatchValidator";

        // This class is purely for dropping or queueing dispatches for testing, 
        // and would in all likelihood not be included in a production app
        public MyDispatchValidator(bool drop = false, bool queue = false)
        {
            this.drop = drop;
            this.queue = queue;
        }

        public bool ShouldDrop(Dispatch dispatch) => drop;

        public bool ShouldQueue(Dispatch dispatch) => queue;
    }

}
