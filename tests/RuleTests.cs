/*
 * Checks the rules that the editor's jobs rest on, on a fresh editor each time: which grid cells
 * write back to the node, how New fills a node from a string list, and how repeated terms turn
 * into warnings.
 */
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using Xunit;

namespace TELTATRO.CatapultIndexLinkFileEditorKit.Tests
{
    /// <summary>
    /// The rules that the editor's jobs rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void AnEditedTermIsWrittenAndAnEditedEvaluatedCellIsNot()
        {
            var editor = Host.Open("<IndexLink Term='a' LinkedTerm='x'/>");

            editor.GridView["Term", 0].Value = "b";
            // The evaluated columns are display only, so typing into them must add no attribute to
            // the node.
            editor.GridView["EvaluatedTerm", 0].Value = "typed";
            editor.GridView["EvaluatedLinkedTerm", 0].Value = "typed";

            Assert.Equal("b", Host.Node(editor, 0).GetAttribute("Term"));
            Assert.False(Host.Node(editor, 0).HasAttribute("EvaluatedTerm"));
            Assert.False(Host.Node(editor, 0).HasAttribute("EvaluatedLinkedTerm"));
        }

        [Fact]
        public void NewWithAListAddsItsTermAsWrittenAndTypeOrSee()
        {
            var editor = Host.Open("");

            // The term holds XML special characters and quotes and must come back exactly as
            // written. The second item of the list gives the link type.
            Host.WithDialog<IndexLinkBasicDialogPage>(() => Host.Run(editor, new EditNewCommand(), new StringList { "R&D \"<x>\"", "seealso" }),
                dialog => dialog.Close());
            // A list holding only a term gets the link type See. Closing the dialog directly still
            // keeps both new rows.
            Host.WithDialog<IndexLinkBasicDialogPage>(() => Host.Run(editor, new EditNewCommand(), new StringList { "Solo" }),
                dialog => dialog.Close());

            Assert.Equal(new[] { "R&D \"<x>\"", "Solo" }, Host.Terms(editor));
            Assert.Equal("See Also", editor.GridView["LinkType", 0].Value);
            Assert.Equal("See", editor.GridView["LinkType", 1].Value);
        }

        [Fact]
        public void RepeatedTermsAreCountedWithoutCaseAndShownInTheWarning()
        {
            // Terms are compared without case, so a, A and a form one group. The count is the rows
            // beyond the first in each group: 3 - 1 = 2, and once A becomes c, 2 - 1 = 1.
            var editor = Host.Open("<IndexLink Term='a'/><IndexLink Term='A'/><IndexLink Term='b'/><IndexLink Term='a'/>");

            Assert.Equal(2, editor.WarningCount);
            Assert.Equal(0, editor.SevereErrorCount);
            Assert.Equal("2 Duplicate Term(s)", editor.CurrentWarning);
            editor.GridView["Term", 1].Value = "c";
            Assert.Equal(1, editor.WarningCount);
        }
    }
}
