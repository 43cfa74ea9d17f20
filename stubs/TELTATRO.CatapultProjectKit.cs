// Stand-in for the host application's kit TELTATRO.CatapultProjectKit, which is not here: only the
// members that the editor calls, and what the example needs to load a project's variables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace TELTATRO.CatapultProjectKit
{
    /// <summary>
    /// A project, as far as its variables: full name "Set.Name" to value.
    /// </summary>
    public class CatapultProject
    {
        /// <summary>
        /// Loads the variables from a file such as
        /// &lt;Variables&gt;&lt;Variable Name="General.CompanyName"&gt;Acme&lt;/Variable&gt;&lt;/Variables&gt;.
        /// </summary>
        public CatapultProject(string variablesPath)
        {
            XmlDocument document = new XmlDocument();
            document.Load(variablesPath);
            foreach (XmlElement variable in document.DocumentElement.GetElementsByTagName("Variable"))
            {
                Variables[variable.GetAttribute("Name")] = variable.InnerText;
            }
        }

        public Dictionary<string, string> Variables { get; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// An index link file of a project.
    /// </summary>
    public class CatapultIndexLinkFile
    {
        public static readonly string Extension = ".ixl";

        /// <summary>
        /// The stand-in needs nothing of the project to count repeated terms.
        /// </summary>
        public CatapultIndexLinkFile(CatapultProject project)
        {
        }

        public XmlDocument Document { get; set; }
        /// <summary>
        /// The number of IndexLink elements whose Term repeats an earlier one's, without case.
        /// </summary>
        public int DuplicateTermCount { get; private set; }

        public void ComputeCurrentWarning()
        {
            HashSet<string> terms = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            DuplicateTermCount = Document.GetElementsByTagName("IndexLink").Cast<XmlElement>().Count(link => !terms.Add(link.GetAttribute("Term")));
        }
    }

    /// <summary>
    /// A see or see also link, as a host hands it in a Url's Tag to go to the link.
    /// </summary>
    public class IndexSeeAlsoLink
    {
        public IndexSeeAlsoLink(string term, string linkedTerm, string linkType)
        {
            Term = term;
            LinkedTerm = linkedTerm;
            LinkType = linkType;
        }

        public string Term { get; }
        public string LinkedTerm { get; }
        /// <summary>
        /// "see" or "seealso".
        /// </summary>
        public string LinkType { get; }
        public StringComparer IndexComparer { get { return StringComparer.OrdinalIgnoreCase; } }
    }

    /// <summary>
    /// A sort as link, as a host hands it in a Url's Tag to go to the link.
    /// </summary>
    public class IndexSortAsLink
    {
        public IndexSortAsLink(string term, string sortAs)
        {
            Term = term;
            SortAs = sortAs;
        }

        public string Term { get; }
        public string SortAs { get; }
        public StringComparer IndexComparer { get { return StringComparer.OrdinalIgnoreCase; } }
    }

    public static class VariableFormatter
    {
        /// <summary>
        /// The reference to a variable as it is written into a term: [%=Set.Name%].
        /// </summary>
        public static string FormatTextVariable(string name)
        {
            return "[%=" + name + "%]";
        }
    }

    /// <summary>
    /// Keeps the variables used most recently, the latest first.
    /// </summary>
    public class VariableManager
    {
        public static readonly VariableManager Instance = new VariableManager();

        public List<string> Recent { get; } = new List<string>();

        public void AddToRecent(string name)
        {
            Recent.Remove(name);
            Recent.Insert(0, name);
        }
    }
}
