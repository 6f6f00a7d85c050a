/*
 * Adds an EscapeData string extension that percent-encodes text through Uri.EscapeDataString; a
 * null string throws.
 */
using System;
using System.Security.Cryptography;
using Microsoft.Maui.Controls;
using System.Security.Principal;
using Lanrovo.Mobile.Utilities;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.ViewModels
{
    public static class EscapeExtension
    {
        public static string EscapeData(this string data)
        {
            return Uri.EscapeDataString(data);
        }
    }
}
