// Stand-in for the host application's kit TELTATRO.CoreKit, which is not here: only the members
// that the editor calls.
using System;
using System.Collections.Generic;

namespace TELTATRO.CoreKit
{
    /// <summary>
    /// A list of strings.
    /// </summary>
    public class StringList : List<string>
    {
    }

    /// <summary>
    /// Looks up localized strings. No translations ship with the stand-in, so each lookup returns
    /// its default text.
    /// </summary>
    public abstract class StringManager
    {
        public static string Get(Type type, int id, string s)
        {
            return s;
        }

        public static string Get(StringList langs, Type type, int id, string s)
        {
            return s;
        }

        public static string GetSL(Type type, int id, string s)
        {
            return s;
        }
    }

    public static class Value
    {
        /// <summary>
        /// The value as text, or defaultValue when it is null or empty.
        /// </summary>
        public static string GetStringValue(object value, string defaultValue)
        {
            string s = Convert.ToString(value);
            return s.Length == 0 ? defaultValue : s;
        }
    }
}
