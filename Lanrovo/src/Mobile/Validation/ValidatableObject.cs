/*
 * Wraps a value together with a list of validation error messages and reports changes through
 * INotifyPropertyChanged so bound views refresh. Callers add and clear errors themselves, because
 * setting Value runs no checks and leaves existing errors in place.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Lanrovo.Mobile.Validation
{
    public class ValidatableObject<T> : INotifyPropertyChanged
    {
        private List<string> _errors = new List<string>();
        private T _value;

        public event PropertyChangedEventHandler PropertyChanged;

        public IReadOnlyList<string> Errors => _errors;

        /// <summary>
        /// Shows only the first error, or an empty string when there are none.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                if (_errors.Count > 0)
                {
                    return _errors[0];
                }
                return string.Empty;
            }
        }

        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                RaisePropertyChanged();
            }
        }

        public bool IsValid => _errors.Count == 0;

        public void AddError(string error)
        {
            _errors.Add(error);
            // Raises with an empty property name, which signals that every property changed, so
            // Errors, ErrorMessage and IsValid refresh together.
            RaiseAllPropertiesChanged();
        }

        public void ClearErrors()
        {
            _errors.Clear();
            RaiseAllPropertiesChanged();
        }

        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual void RaiseAllPropertiesChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }
    }
}
