/*
 * Drives the index link editor as a host would, through its commands, its grid and its dialogs,
 * and checks both the grid rows and the XML nodes behind them. Each test opens a fresh editor with
 * Host.Open, runs commands through Host.Run, and answers any dialog a command shows through
 * Host.WithDialog. Test parallelization is off for the assembly, and every test depends on the
 * static RootEditor.CurrentProject that Host.Open sets.
 */
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CatapultProjectUserInterfaceKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELTATRO.CatapultIndexLinkFileEditorKit.Tests
{
    /// <summary>
    /// The editor's jobs, driven as a host drives them.
    /// </summary>
    public class EditorTests
    {
        [Fact]
        public void OpenListsLinksWithTheirTypesAndHidesTheEvaluatedColumnsLeftAsWrittenWithoutAProject()
        {
            // The five nodes cover the three known link types, a node with no LinkType and an
            // unknown type. The missing type shows as See and the unknown one as (bad link type).
            var editor = Host.Open("<IndexLink Term='a' LinkType='see'/><IndexLink Term='b' LinkType='seealso'/>"
                + "<IndexLink Term='c' LinkType='sortas'/><IndexLink Term='[%=A.B%]'/><IndexLink Term='e' LinkType='other'/>");

            Assert.Equal(new object[] { "See", "See Also", "Sort As", "See", "(bad link type)" },
                editor.GridView.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["LinkType"].Value));
            Assert.Equal("c", editor.GridView["Term", 2].Value);
            // No project is open, so the evaluated column holds the term exactly as written,
            // variable markup included, and both evaluated columns stay hidden.
            Assert.Equal("[%=A.B%]", editor.GridView["EvaluatedTerm", 3].Value);
            Assert.False(editor.GridView.Columns["EvaluatedTerm"].Visible);
            Assert.False(editor.GridView.Columns["EvaluatedLinkedTerm"].Visible);
        }

        [Fact]
        public void NewAddsThePlaceholderRowAfterTheCurrentOneAndOpensTheDialog()
        {
            var editor = Host.Open("<IndexLink Term='a'/><IndexLink Term='b'/>");

            // Cancelling the dialog does not take the new row away again, so the row is in place
            // even though nothing was confirmed.
            Host.WithDialog<IndexLinkBasicDialogPage>(() => Host.Run(editor, new EditNewCommand()),
                dialog => Host.Find<Button>(dialog, "mCancel").PerformClick());

            // The current row is 0, so the new node goes in at index 1 and becomes current. It
            // carries the placeholder term Term and the linked term Other Term:Subterm.
            Assert.Equal(new[] { "a", "Term", "b" }, Host.Terms(editor));
            Assert.Equal(1, editor.GridView.CurrentRow.Index);
            Assert.Equal("Other Term:Subterm", editor.GridView["LinkedTerm", 1].Value);
        }

        [Fact]
        public void PropertiesOkWritesTheNodeAndCancelWritesNothing()
        {
            var editor = Host.Open("<IndexLink Term='a' LinkType='see' LinkedTerm='x'/>");

            // The first dialog changes three fields and confirms. The second changes the term and
            // cancels, so the node must still hold the first dialog's values.
            Host.WithDialog<IndexLinkBasicDialogPage>(() => Host.Run(editor, new EditPropertiesCommand()), dialog =>
            {
                Assert.Equal("a", Host.Find<TextBox>(dialog, "sync_attribute_Term").Text);
                Host.Find<TextBox>(dialog, "sync_attribute_Term").Text = "b";
                // Picking the Sort As button writes the attribute value sortas, which the grid
                // shows as Sort As.
                Host.Find<RadioButton>(dialog, "mSortAs").Checked = true;
                Host.Find<TextBox>(dialog, "sync_attribute_LinkedTerm").Text = "y";
                Host.Find<Button>(dialog, "mOK").PerformClick();
            });
            Host.WithDialog<IndexLinkBasicDialogPage>(() => Host.Run(editor, new EditPropertiesCommand()), dialog =>
            {
                Host.Find<TextBox>(dialog, "sync_attribute_Term").Text = "c";
                Host.Find<Button>(dialog, "mCancel").PerformClick();
            });

            var node = Host.Node(editor, 0);
            Assert.Equal(new[] { "b", "sortas", "y" }, new[] { node.GetAttribute("Term"), node.GetAttribute("LinkType"), node.GetAttribute("LinkedTerm") });
            Assert.Equal("Sort As", editor.GridView["LinkType", 0].Value);
        }

        [Fact]
        public void AChosenVariableReplacesTheSelectedTextOfTheTerm()
        {
            // Host.Variables gives a project with one variable, General.CompanyName, so the
            // variable dialog has an item to pick.
            var editor = Host.Open("<IndexLink Term='Hello World'/>", Host.Variables);

            Host.WithDialog<IndexLinkBasicDialogPage>(() => Host.Run(editor, new EditPropertiesCommand()), dialog =>
            {
                // Select(6, 5) marks World in Hello World, and the inserted reference replaces
                // only those five characters.
                Host.Find<TextBox>(dialog, "sync_attribute_Term").Select(6, 5);
                // This WithDialog runs inside the outer one, so the variable dialog is answered
                // while the properties dialog is still open.
                Host.WithDialog<SelectVariableDialog>(() => Host.Find<Button>(dialog, "mInsertVariableButton").PerformClick(), variables =>
                {
                    Host.Find<ListBox>(variables, "mList").SelectedItem = "General.CompanyName";
                    Host.Find<Button>(variables, "mOK").PerformClick();
                });
                Host.Find<Button>(dialog, "mOK").PerformClick();
            });

            Assert.Equal("Hello [%=General.CompanyName%]", Host.Node(editor, 0).GetAttribute("Term"));
        }

        [Fact]
        public void ShowVariablesShowsTheEvaluatedColumnsAndHidesThemAgain()
        {
            // The linked term mixes a known and an unknown variable. The unknown reference is left
            // as written in the evaluated text.
            var editor = Host.Open("<IndexLink Term='a' LinkedTerm='[%=General.CompanyName%]:[%=No.Such%]'/>", Host.Variables);

            // The command toggles: this first run shows both evaluated columns, and the run below
            // hides them again.
            Host.Run(editor, new ShowVariablesCommand());
            // Editing Term after the columns are shown refreshes EvaluatedTerm, so
            // [%=General.CompanyName%] Inc becomes Acme Inc.
            editor.GridView["Term", 0].Value = "[%=General.CompanyName%] Inc";

            Assert.True(editor.GridView.Columns["EvaluatedTerm"].Visible);
            Assert.True(editor.GridView.Columns["EvaluatedLinkedTerm"].Visible);
            Assert.Equal("Acme Inc", editor.GridView["EvaluatedTerm", 0].Value);
            Assert.Equal("Acme:[%=No.Such%]", editor.GridView["EvaluatedLinkedTerm", 0].Value);
            Host.Run(editor, new ShowVariablesCommand());
            Assert.False(editor.GridView.Columns["EvaluatedTerm"].Visible);
        }

        [Fact]
        public void CopyPasteCutAndDeleteChangeRowsAndNodes()
        {
            var editor = Host.Open("<IndexLink Term='a'/><IndexLink Term='b'/><IndexLink Term='c'/>");

            // Copy takes row 0, and Paste inserts the copy after the current row, so a,b,c becomes
            // a,a,b,c and row 1 becomes current.
            Host.Run(editor, new EditCopyCommand());
            Host.Run(editor, new EditPasteCommand());
            Assert.Equal(new[] { "a", "a", "b", "c" }, Host.Terms(editor));
            Assert.Equal(1, editor.GridView.CurrentRow.Index);

            // Cut takes b out of row 2, and Delete then removes row 0, leaving a,c. The nodes and
            // the grid rows must stay in step.
            editor.GridView.CurrentCell = editor.GridView["Term", 2];
            Host.Run(editor, new EditCutCommand());
            editor.GridView.CurrentCell = editor.GridView["Term", 0];
            Host.Run(editor, new EditDeleteCommand());
            Assert.Equal(new[] { "a", "c" }, Host.Terms(editor));
            Assert.Equal(new object[] { "a", "c" }, editor.GridView.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Term"].Value));
            // The clipboard now holds the cut b, which Paste puts back between a and c.
            Host.Run(editor, new EditPasteCommand());
            Assert.Equal(new[] { "a", "b", "c" }, Host.Terms(editor));
        }

        [Fact]
        public void SelectUrlMakesTheMatchingRowsTermCellCurrent()
        {
            var editor = Host.Open("<IndexLink Term='a' LinkType='seealso' LinkedTerm='x'/><IndexLink Term='b' LinkType='sortas' LinkedTerm='y'/>");
            // One Url is reused with different tags. Row 1 is found even though the Url text names
            // a, so the match rests on the tag's link.
            var url = new Url("index:a", System.UriKind.Absolute);

            // Term and linked term differ in case from row 0's a and x yet still match.
            url.Tag = new IndexSeeAlsoLink("A", "X", "seealso");
            Assert.True(editor.SelectUrl(url));
            Assert.Equal(editor.GridView["Term", 0], editor.GridView.CurrentCell);
            url.Tag = new IndexSortAsLink("b", "y");
            Assert.True(editor.SelectUrl(url));
            Assert.Equal(editor.GridView["Term", 1], editor.GridView.CurrentCell);
            // The term and linked term are those of row 0, but the type is see against the row's
            // seealso, so no row matches.
            url.Tag = new IndexSeeAlsoLink("a", "x", "see");
            Assert.False(editor.SelectUrl(url));
        }
    }
}
