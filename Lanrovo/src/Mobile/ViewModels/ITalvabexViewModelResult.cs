/*
 * View model exposing a TaskCompletionSource<object> for its close; TResult must be a reference
 * type.
 */
using System.Threading.Tasks;

namespace Lanrovo.Mobile.ViewModels
{
    public interface ITalvabexViewModelResult<TResult> : ITalvabexViewModel where TResult : class
    {
        TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }
}
