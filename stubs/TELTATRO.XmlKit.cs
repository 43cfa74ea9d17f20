// Stand-in for the host application's kit TELTATRO.XmlKit, which is not here: only the members
// that the editor calls.
using System.Xml;

namespace TELTATRO.XmlKit
{
    public static class XmlNodeExtensions
    {
        /// <summary>
        /// The attribute's value, or null when the node has no such attribute.
        /// </summary>
        public static string GetAttributeString(this XmlNode node, string name)
        {
            XmlAttribute attribute = node.Attributes == null ? null : node.Attributes[name];
            return attribute == null ? null : attribute.Value;
        }
    }
}
