using System.Resources;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultIndexLinkFileEditorKit
{
    /// <summary>
    /// Looks up strings by numeric id, with the given text as a fallback. The ids are shared with
    /// the editor and the dialog, so reusing one changes every place that uses it.
    /// </summary>
    internal abstract class StringResources : StringManager
    {
        public static string Get(int id, string s)
        {
            return StringManager.Get(typeof(StringResources), id, s);
        }
        public static string Get(StringList langs, int id, string s)
        {
            return StringManager.Get(langs, typeof(StringResources), id, s);
        }
        /// <summary>
        /// Get string from string list
        /// </summary>
        /// <param name="id">index of the string list</param>
        /// <param name="s">default string</param>
        /// <returns>string from string list</returns>
        public static string GetSL(int id, string s)
        {
            return StringManager.GetSL(typeof(StringResources), id, s);
        }

        /// <summary>
        /// Protected, so the class is never created; it is used only through its static members.
        /// </summary>
        protected StringResources()
            : base()
        {
        }
    }
}
