/*
 * Pairs a navigation key with a value and the Type given at construction; the key and value can be
 * replaced later, but the type cannot.
 */
using System;

namespace Lanrovo.Mobile.Models
{
    public class NavigationParameter
    {
        public string Key { get; set; }
        public object Value { get; set; }

        public Type Type { get; }

        public NavigationParameter(string key, object value, Type type)
        {
            Key = key;
            Value = value;
            Type = type;
        }
    }
}
