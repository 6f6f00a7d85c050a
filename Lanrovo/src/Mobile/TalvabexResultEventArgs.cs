using System;

namespace Lanrovo.Mobile
{
    /// <summary>
    /// Event data that carries one value of type T.
    /// </summary>
    public class TalvabexResultEventArgs<T> : EventArgs
    {
        public T Args { get; }

        public TalvabexResultEventArgs(T args)
        {
            Args = args;
        }
    }
}
