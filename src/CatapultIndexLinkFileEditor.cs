/*
 * Shows an index link file as a grid with one row per IndexLink element. Each row has Term,
 * LinkType and LinkedTerm columns, plus two evaluated columns that are computed and never written
 * back. On open, a CatapultIndexLinkFile is bound to the editor's document, both evaluated columns
 * are filled for every row, and then they are hidden; the show-variables command toggles them, and
 * a cell edit re-evaluates only that row. A new row comes from an XML template and opens the
 * properties dialog straight away. Links that arrive through a URL are found by matching term,
 * linked term and type, and the file's duplicate count feeds the warning text.
 */
using System;
using System.Xml;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.XmlKit;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.GridViewEditorKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CatapultProjectUserInterfaceKit;

namespace TELTATRO.CatapultIndexLinkFileEditorKit
{
    public partial class CatapultIndexLinkFileEditor : GridViewEditor
    {
        #region External Interface

        /// <summary>
        /// Only LinkType is translated, into the same localized labels the dialog's radio buttons
        /// use, with "see" passed as the fallback to GetStringValue. The comparison is ordinal, so
        /// "seealso" shows "See Also" while "SeeAlso" falls through to "(bad link type)". Every
        /// other attribute is shown as the base returns it.
        /// </summary>
        override public object GetDisplayColumn(XmlNode root, string attribute)
        {
            if (attribute == "LinkType")
            {
                string value = Value.GetStringValue(base.GetDisplayColumn(root, attribute), "see");
                if (value == "see")
                {
                    return StringResources.Get(5, "See");
                }
                else if (value == "seealso")
                {
                    return StringResources.Get(4, "See Also");
                }
                else if (value == "sortas")
                {
                    return StringResources.Get(8, "Sort As");
                }
                else
                {
                    return StringResources.Get(9, "(bad link type)");
                }
            }
            else
            {
                return base.GetDisplayColumn(root, attribute);
            }
        }

        /// <summary>
        /// A node counts as a row only when its element name is exactly IndexLink, with case
        /// significant.
        /// </summary>
        override public bool IsRow(XmlNode root)
        {
            return root.Name == "IndexLink";
        }
        
        /// <summary>
        /// Column names are the attribute names that GetDisplayColumn and SetColumn receive.
        /// OnOpened and OnShowVariablesCommand also index GridView.Columns by them, so renaming a
        /// column breaks those lookups.
        /// </summary>
        override protected void LoadColumns(GridViewPaneView view)
        {
            view.AddStandardTextColumn("Term", StringResources.Get(10, "Term")).DefaultCellStyle =
                DataGridViewHelper.CreateInfoTextCellStyle();
            view.AddStandardTextColumn("EvaluatedTerm", StringResources.Get(24, "Evaluated Term")).DefaultCellStyle =
                DataGridViewHelper.CreateInfoTextCellStyle();
            view.AddStandardTextColumn("LinkType", StringResources.Get(20, "Type"));
            view.AddStandardTextColumn("LinkedTerm", StringResources.Get(21, "Value"));
            view.AddStandardTextColumn("EvaluatedLinkedTerm", StringResources.Get(25, "Evaluated Value"));
            LoadFillerColumn(view);
            // Term is the only unique key column.
            view.UniqueKeyColumns.Add("Term");

        }

        /// <summary>
        /// Left empty, so no node is changed to make it unique. Repeated terms stay in the file and
        /// are counted in ComputeCurrentWarning instead.
        /// </summary>
        override protected void MakeUnique(XmlNode node)
        {
        }

        override public Dialog CreatePropertiesDialog()
        {
            IndexLinkBasicDialogPage dialog = new IndexLinkBasicDialogPage();
            dialog.HelpSystemCSHID = "Properties_Dialog_Index_Links";
            return dialog;
        }

        /// <summary>
        /// Writes to the evaluated columns are ignored so that no attribute by their names is
        /// written into the file.
        /// </summary>
        override public void SetColumn(XmlNode root, string attribute, string value)
        {
            if (attribute == "EvaluatedTerm" || attribute == "EvaluatedLinkedTerm")
            {
                return;
            }
            base.SetColumn(root, attribute, value);
        }

        #endregion

        #region Editor Methods and Properties

        /// <summary>
        /// Created in OnOpened and read by ComputeCurrentWarning, which therefore needs OnOpened to
        /// have run first.
        /// </summary>
        private CatapultIndexLinkFile mIndexLinkFile;
        /// <summary>
        /// Taken once from RootEditor in OnOpened, and only when the current project is a
        /// CatapultProject; otherwise it stays null. The properties dialog reads it to offer
        /// variables.
        /// </summary>
        private CatapultProject mProject;
        public CatapultIndexLinkFile IndexLinkFile { get { return mIndexLinkFile; } }
        public CatapultProject Project { get { return mProject; } }
        public CatapultIndexLinkFileEditor()
        {
            HideExtension = true;
            this.SmallTypeImage = LoadSmallImageForExtension(CatapultIndexLinkFile.Extension);
            HelpSystemCSHID = "Index_Links_Editor";
            
        }

        /// <summary>
        /// A new row still holds the template's placeholder text, so its properties dialog opens
        /// immediately for editing.
        /// </summary>
        override public void OnAfterNewAdded(CommandContext cc)
        {
            OnEditPropertiesCommand(cc);
        }

        #region Commands

        override public bool OnCommand(CommandContext cc)
        {
            if (cc.Command is ShowVariablesCommand)
            {
                return OnShowVariablesCommand(cc);
            }
            return base.OnCommand(cc);
        }

        /// <summary>
        /// Toggles the display of the evaluated term columns.
        /// </summary>
        /// <param name="cc"></param>
        /// <returns></returns>
        public bool OnShowVariablesCommand(CommandContext cc)
        {
            // In the update pass only the enabled state is set; CanRunProperties is always true
            // here.
            if (cc.InUpdate)
            {
                cc.Enabled = CanRunProperties;
                return true;
            }

            // mShowVariables mirrors whether both evaluated columns are visible, and both columns
            // are switched together.
            if (mShowVariables)
            {
                base.GridView.Columns["EvaluatedTerm"].Visible = false;
                base.GridView.Columns["EvaluatedLinkedTerm"].Visible = false;
                mShowVariables = false;
            }
            else
            {
                base.GridView.Columns["EvaluatedTerm"].Visible = true;
                base.GridView.Columns["EvaluatedLinkedTerm"].Visible = true;
                mShowVariables = true;
            } 
      
       
            base.GridView.Refresh();
            return false;
}

        /// <summary>
        /// The toolbar is built only when no menu strip can be used. The show-variables toggle is
        /// the last item, after the warning command.
        /// </summary>
        protected override void BuildStandardToolStripItems(ToolStrip strip)
        {
            if (!CanUseMenuStrip && TypeLabel != null)
            {
                Command.AddLabelTo(strip, TypeLabel);
            }
            if (EnableInfoBar)
            {
                new ViewToggleShowInfoBarCommand().AddTo(this, strip);
            }
            if (!CanUseMenuStrip)
            {
                if (EnableInfoBar)
                    Command.AddSeparatorTo(strip);
                new EditNewCommand().AddTo(this, strip);
                Command.AddSeparatorTo(strip);
                new EditPropertiesCommand().AddTo(this, strip);
                Command.AddSeparatorTo(strip);
                new EditCutCommand().AddTo(this, strip);
                new EditCopyCommand().AddTo(this, strip);
                new EditPasteCommand().AddTo(this, strip);
                new EditDeleteCommand().AddTo(this, strip);
                Command.AddSeparatorTo(strip);
                new MiscCurrentWarningCommand().AddTo(this, strip);
                Command.AddSeparatorTo(strip);
                new ShowVariablesCommand().AddTo(this, strip);
            }
        }

#endregion

        /// <summary>
        /// Starts false, which matches the evaluated columns being hidden at the end of OnOpened.
        /// </summary>
        private bool mShowVariables;
        public override bool CanRunProperties { get { return true; } }
        public override string RegistryRoot { get { return "CatapultIndexLinkFileEditor"; } }
        public override string TypeLabel { get { return StringResources.Get(13, "Index Links Editor"); } }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// The new row gets localized placeholders for Term and LinkedTerm, with LinkType set to
        /// "see".
        /// </summary>
        override public string CreateNewItemSource()
        {
            string t = StringResources.Get(10, "Term");
            string l = StringResources.Get(19, "Other Term:Subterm");
            return string.Format(@"<IndexLink Term=""{0}"" LinkType=""see"" LinkedTerm=""{1}""></IndexLink>", t,l);
        }

        /// <summary>
        /// param is expected to be a StringList holding [term, linkType]. Any other type falls back
        /// to "Term" and "see", and a list that lacks the link type falls back to "see".
        /// </summary>
        override public string CreateNewItemSource(object param)
        {
            // For example, ["Apple", "seealso"] gives Term="Apple" LinkType="seealso", and ["A&B"]
            // gives Term="A&amp;B" LinkType="see". SecurityElement.Escape makes values from the
            // list safe inside the attribute quotes.
            StringList sl = param as StringList;
            string t = null;
            if (sl == null)
            {
                t = StringResources.Get(10, "Term");
            }
            else
            {
                t = System.Security.SecurityElement.Escape(sl[0]);
            }

            string linkType = null;
            if (sl == null || sl.Count < 2)
            {
                linkType = "see";
            }
            else
            {
                linkType = System.Security.SecurityElement.Escape(sl[1]);
            }
            // LinkedTerm is always the localized placeholder, whatever the parameter holds.
            string l = StringResources.Get(19, "Other Term:Subterm");
            return string.Format(@"<IndexLink Term=""{0}"" LinkType=""{1}"" LinkedTerm=""{2}""></IndexLink>", t, linkType, l);
        }

        override public void Init()
        {
            base.Init();
            // A cell edit re-evaluates only the edited row.
            this.GridView.CellValueChanged += new DataGridViewCellEventHandler(GridView_CellValueChanged);
            // Row headers are hidden, so the grid starts at the Term column.
            base.GridView.RowHeadersVisible = false;
        }


        /// <summary>
        /// Both evaluated cells of the edited row are recomputed, whichever column changed.
        /// </summary>
        public void GridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // when TERM and LinkedTerm Column Changed or LinkType column changed, Evaluated Phrase will be evaluate and updated
            EvaluatedPhrase(GridView.Rows[e.RowIndex]);
        }

        /// <summary>
        /// Each evaluated column is derived from its source column: EvaluatedTerm from Term and
        /// EvaluatedLinkedTerm from LinkedTerm.
        /// </summary>
        private void EvaluatedPhrase(DataGridViewRow row=null) {
            //When TERM column changed EvaluatedPhrase will be evaluated and updated
            EvaluateColumn(row, "Term", "EvaluatedTerm");

            // when LinkedTerm column changed Evaluated column Phrase will be evaluated and updated
            EvaluateColumn(row, "LinkedTerm", "EvaluatedLinkedTerm");

        }


        /// <summary>
        /// The order matters. The project is resolved before the file object is built with it, and
        /// the file is bound to Document before base.OnOpened. Rows are evaluated only after
        /// base.OnOpened returns.
        /// </summary>
        override protected void OnOpened()
        {
            if (mProject == null && RootEditor.GetCurrentProject() is CatapultProject)
            {
                mProject = RootEditor.GetCurrentProject() as CatapultProject;
            }
           
            mIndexLinkFile = new CatapultIndexLinkFile(Project);
            mIndexLinkFile.Document = Document;
                
            base.OnOpened();
            // DisableOperations is a counter that is raised around the evaluation loop and lowered
            // afterward, so it nests with any other holder.
            GridView.DisableOperations++;
            foreach (DataGridViewRow row in base.GridView.Rows)
            {
                EvaluatedPhrase(row);
            }
            GridView.DisableOperations--;

            // initially hidden evaluated phrase
            base.GridView.Columns["EvaluatedTerm"].Visible = false;
            base.GridView.Columns["EvaluatedLinkedTerm"].Visible = false;
        }

        /// <summary>
        /// A see or see-also link supplies its own LinkType. A sort-as link supplies SortAs as the
        /// linked term and a fixed type of "sortas". Terms are compared with the link's
        /// IndexComparer, and link types ordinally. For example, a sort-as link with Term "Zeta"
        /// and SortAs "Z" selects the row Term="Zeta" LinkedTerm="Z" LinkType="sortas".
        /// </summary>
        override protected bool SelectFromUrl(IUrl url)
        {
            //Check from which type of url call is coming.
            string term = null;
            string linkedTerm = null;
            string linkType = null;
            StringComparer indexComparer = null;
            if (url.Tag is IndexSeeAlsoLink)
            {//see and see also links
                IndexSeeAlsoLink link = (IndexSeeAlsoLink)url.Tag;
                term = link.Term;
                linkedTerm = link.LinkedTerm;
                linkType = link.LinkType;
                indexComparer = link.IndexComparer;

            }
            else if (url.Tag is IndexSortAsLink)
            {//sort as link
                IndexSortAsLink link = (IndexSortAsLink)url.Tag;
                term = link.Term;
                linkedTerm = link.SortAs;
                linkType = "sortas";
                indexComparer = link.IndexComparer;

            }

            // When term is null, because the tag is of another type or the link has no term, the
            // base handles the URL. Otherwise an unmatched link returns false without calling the
            // base.
            if (term != null)
            {//if not null from where call is comming

                int numberOfRows = (GridView != null) ? GridView.RowCount : 0;//get the number of row in grid
                
                for (int rIndex = 0; rIndex < numberOfRows; rIndex++)
                {
                    // Rows whose Tag is not an XmlNode are skipped.
                    XmlNode root = GridView.Rows[rIndex].Tag as XmlNode;
                    if (root != null)
                    {
                        // get node attribute values
                        string termValue = root.GetAttributeString("Term");
                        string linkedTermValue = root.GetAttributeString("LinkedTerm");
                        string linkTypeValue = root.GetAttributeString("LinkType");
                        // first term is Term , second term should be Linked Term and and third is LinkType 
                        if (indexComparer.Equals(termValue, term) && indexComparer.Equals(linkedTermValue, linkedTerm) && linkTypeValue == linkType)
                        {
                            // The Term cell, since the evaluated columns may be hidden.
                            GridView.CurrentCell = GridView["Term", rIndex];
                            return true;
                        }
                    }
                }
                return false;
            }
            return base.SelectFromUrl(url);
        }

        public override void ComputeCurrentWarning()
        {
            // The base counts are computed first. If there are no duplicates the method returns
            // early and leaves them as they are.
            base.ComputeCurrentWarning();

            // Severe errors are reported only in file levels
            mIndexLinkFile.ComputeCurrentWarning();
            int duplicateCount = mIndexLinkFile.DuplicateTermCount;

            // warnings
            int warningCount = 0;

            if (duplicateCount == 0 && warningCount == 0)
                return;

            SevereErrorCount = warningCount;
            // For example, 3 duplicate terms set WarningCount to 3, and both the short and the
            // long warning to "3 Duplicate Term(s)".
            WarningCount = duplicateCount;

            if (duplicateCount > 0 && warningCount == 0)
            {
                CurrentWarning = string.Format(StringResources.Get(14, "{0} Duplicate Term(s)"), duplicateCount);
                CurrentLongWarning = CurrentWarning;
            }
            else
            {
                CurrentWarning = String.Format(StringResources.Get(15, "{0} Issue(s)"), warningCount + duplicateCount);
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.AppendLine(StringResources.Get(16, "Current Issues:"));
                builder.AppendLine(string.Format(StringResources.Get(17, "{0} Duplicate Term(s)"), duplicateCount));
                CurrentLongWarning = builder.ToString();
            }
        }

        #endregion
    }
}
