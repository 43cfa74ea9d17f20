// Stand-in for the host application's kit TELTATRO.GridViewEditorKit, which is not here: a grid
// editor over the rows of an XML file, with only the members that the editor overrides or uses,
// and what the example needs to open and save a file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;

namespace TELTATRO.GridViewEditorKit
{
    public class GridView : DataGridView
    {
        /// <summary>
        /// Above 0, cell changes are not handled as user edits.
        /// </summary>
        public int DisableOperations { get; set; }
    }

    public class GridViewPaneView
    {
        private readonly GridView mGridView;

        public GridViewPaneView(GridView gridView)
        {
            mGridView = gridView;
        }

        public List<string> UniqueKeyColumns { get; } = new List<string>();

        public DataGridViewColumn AddStandardTextColumn(string name, string header)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.Name = name;
            column.HeaderText = header;
            mGridView.Columns.Add(column);
            return column;
        }
    }

    public static class DataGridViewHelper
    {
        public static DataGridViewCellStyle CreateInfoTextCellStyle()
        {
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            style.ForeColor = Color.Gray;
            return style;
        }
    }

    /// <summary>
    /// Edits the rows of an XML document in a grid: one row for each child of the document element
    /// that IsRow accepts, one column for each attribute.
    /// </summary>
    public class GridViewEditor : UserControl
    {
        private GridView mGridView;
        private ToolStrip mToolStrip;
        private Label mInfoBar;
        private string mPath;

        public GridView GridView { get { return mGridView; } }
        public XmlDocument Document { get; private set; }
        public bool HideExtension { get; set; }
        public Image SmallTypeImage { get; set; }
        public string HelpSystemCSHID { get; set; }
        public bool CanUseMenuStrip { get { return false; } }
        public bool EnableInfoBar { get { return true; } }
        public virtual bool CanRunProperties { get { return false; } }
        public virtual string RegistryRoot { get { return null; } }
        public virtual string TypeLabel { get { return null; } }
        public int SevereErrorCount { get; set; }
        public int WarningCount { get; set; }
        public string CurrentWarning { get; set; }
        public string CurrentLongWarning { get; set; }

        /// <summary>
        /// Makes the grid, its columns and the toolstrip.
        /// </summary>
        virtual public void Init()
        {
            mGridView = new GridView();
            mGridView.Dock = DockStyle.Fill;
            mGridView.AllowUserToAddRows = false;
            mGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            LoadColumns(new GridViewPaneView(mGridView));
            mInfoBar = new Label();
            mInfoBar.Dock = DockStyle.Top;
            mInfoBar.Visible = EnableInfoBar;
            mToolStrip = new ToolStrip();
            BuildStandardToolStripItems(mToolStrip);
            mGridView.CellValueChanged += GridView_CellEdited;
            mGridView.SelectionChanged += delegate { UpdateToolStrip(); };
            Controls.Add(mGridView);
            Controls.Add(mInfoBar);
            Controls.Add(mToolStrip);
        }

        public void Open(string path)
        {
            XmlDocument document = new XmlDocument();
            document.Load(path);
            Document = document;
            mPath = path;
            OnOpened();
        }

        public void Save()
        {
            Document.Save(mPath);
        }

        public bool SelectUrl(IUrl url)
        {
            return SelectFromUrl(url);
        }

        virtual protected bool SelectFromUrl(IUrl url)
        {
            return false;
        }

        virtual protected void OnOpened()
        {
            mGridView.Rows.Clear();
            foreach (XmlNode node in RowNodes(Document.DocumentElement))
            {
                ShowRow(mGridView.Rows[mGridView.Rows.Add()], node);
            }
            ShowWarnings();
        }

        virtual public bool IsRow(XmlNode root)
        {
            return root.NodeType == XmlNodeType.Element;
        }

        virtual public object GetDisplayColumn(XmlNode root, string attribute)
        {
            return root.GetAttributeString(attribute);
        }

        virtual public void SetColumn(XmlNode root, string attribute, string value)
        {
            ((XmlElement)root).SetAttribute(attribute, value);
        }

        virtual protected void LoadColumns(GridViewPaneView view)
        {
        }

        /// <summary>
        /// An empty, read-only last column that fills the rest of the width.
        /// </summary>
        protected void LoadFillerColumn(GridViewPaneView view)
        {
            DataGridViewColumn column = view.AddStandardTextColumn("Filler", "");
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            column.ReadOnly = true;
        }

        protected Image LoadSmallImageForExtension(string extension)
        {
            return new Bitmap(16, 16);
        }

        virtual protected void MakeUnique(XmlNode node)
        {
        }

        virtual protected void BuildStandardToolStripItems(ToolStrip strip)
        {
        }

        virtual public void ComputeCurrentWarning()
        {
            SevereErrorCount = 0;
            WarningCount = 0;
            CurrentWarning = "";
            CurrentLongWarning = "";
        }

        virtual public string CreateNewItemSource()
        {
            return null;
        }

        virtual public string CreateNewItemSource(object param)
        {
            return CreateNewItemSource();
        }

        virtual public Dialog CreatePropertiesDialog()
        {
            return null;
        }

        virtual public void OnAfterNewAdded(CommandContext cc)
        {
        }

        /// <summary>
        /// Runs a command; with InUpdate it only sets whether the command is enabled.
        /// </summary>
        virtual public bool OnCommand(CommandContext cc)
        {
            Command c = cc.Command;
            List<DataGridViewRow> selected = mGridView.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index).ToList();
            if (cc.InUpdate)
            {
                cc.Enabled = c is EditPropertiesCommand ? CanRunProperties && mGridView.CurrentRow != null
                    : !(c is EditCutCommand || c is EditCopyCommand || c is EditDeleteCommand) || selected.Count > 0;
                return true;
            }
            if (c is EditNewCommand)
            {
                XmlDocument item = new XmlDocument();
                item.LoadXml(cc.Param != null ? CreateNewItemSource(cc.Param) : CreateNewItemSource());
                InsertRow(item.DocumentElement);
                OnAfterNewAdded(cc);
            }
            else if (c is EditPropertiesCommand)
            {
                return OnEditPropertiesCommand(cc);
            }
            else if (c is EditCopyCommand || c is EditCutCommand)
            {
                Clipboard.SetText(string.Concat(selected.Select(r => ((XmlNode)r.Tag).OuterXml)));
                if (c is EditCutCommand)
                {
                    DeleteRows(selected);
                }
            }
            else if (c is EditPasteCommand)
            {
                XmlDocument pasted = new XmlDocument();
                try
                {
                    pasted.LoadXml("<Paste>" + Clipboard.GetText() + "</Paste>");
                }
                catch (XmlException)
                {
                    return false;
                }
                foreach (XmlNode node in RowNodes(pasted.DocumentElement))
                {
                    InsertRow(node);
                }
            }
            else if (c is EditDeleteCommand)
            {
                DeleteRows(selected);
            }
            else if (c is ViewToggleShowInfoBarCommand)
            {
                mInfoBar.Visible = !mInfoBar.Visible;
            }
            else if (c is MiscCurrentWarningCommand)
            {
                MessageBox.Show(this, CurrentLongWarning, TypeLabel);
            }
            else
            {
                return false;
            }
            ShowWarnings();
            return true;
        }

        /// <summary>
        /// Runs the properties dialog on the current row's node.
        /// </summary>
        public bool OnEditPropertiesCommand(CommandContext cc)
        {
            Dialog dialog = CreatePropertiesDialog();
            if (dialog == null || mGridView.CurrentRow == null)
            {
                return false;
            }
            using (dialog)
            {
                dialog.EditNode = (XmlNode)mGridView.CurrentRow.Tag;
                return dialog.Run(this) == DialogResult.OK;
            }
        }

        /// <summary>
        /// Shows the node's row anew after the node was changed elsewhere, and the warnings.
        /// </summary>
        internal void ShowNode(XmlNode node)
        {
            foreach (DataGridViewRow row in mGridView.Rows.Cast<DataGridViewRow>().Where(r => r.Tag == node))
            {
                ShowRow(row, node);
            }
            ShowWarnings();
        }

        private List<XmlNode> RowNodes(XmlNode parent)
        {
            return parent.ChildNodes.Cast<XmlNode>().Where(IsRow).ToList();
        }

        /// <summary>
        /// Fills the row's cells from the node by setting their values, with operations disabled.
        /// </summary>
        private void ShowRow(DataGridViewRow row, XmlNode node)
        {
            row.Tag = node;
            mGridView.DisableOperations++;
            foreach (DataGridViewCell cell in row.Cells)
            {
                cell.Value = GetDisplayColumn(node, cell.OwningColumn.Name);
            }
            mGridView.DisableOperations--;
        }

        /// <summary>
        /// Adds a copy of the node after the current row's node, and makes its row current.
        /// </summary>
        private void InsertRow(XmlNode source)
        {
            XmlNode node = Document.ImportNode(source, true);
            MakeUnique(node);
            DataGridViewRow current = mGridView.CurrentRow;
            int index = mGridView.Rows.Count;
            if (current != null)
            {
                Document.DocumentElement.InsertAfter(node, (XmlNode)current.Tag);
                index = current.Index + 1;
            }
            else
            {
                Document.DocumentElement.AppendChild(node);
            }
            mGridView.Rows.Insert(index, 1);
            ShowRow(mGridView.Rows[index], node);
            mGridView.CurrentCell = mGridView.Rows[index].Cells[0];
        }

        private void DeleteRows(List<DataGridViewRow> rows)
        {
            foreach (DataGridViewRow row in rows)
            {
                XmlNode node = (XmlNode)row.Tag;
                node.ParentNode.RemoveChild(node);
                mGridView.Rows.Remove(row);
            }
        }

        /// <summary>
        /// A cell that the user edited is written into its node, and the row is shown anew.
        /// </summary>
        private void GridView_CellEdited(object sender, DataGridViewCellEventArgs e)
        {
            if (mGridView.DisableOperations > 0)
            {
                return;
            }
            DataGridViewRow row = mGridView.Rows[e.RowIndex];
            SetColumn((XmlNode)row.Tag, mGridView.Columns[e.ColumnIndex].Name, Convert.ToString(row.Cells[e.ColumnIndex].Value));
            ShowRow(row, (XmlNode)row.Tag);
            ShowWarnings();
        }

        private void ShowWarnings()
        {
            ComputeCurrentWarning();
            mInfoBar.Text = CurrentWarning;
            UpdateToolStrip();
        }

        /// <summary>
        /// Enables each command's button as OnCommand says with InUpdate.
        /// </summary>
        private void UpdateToolStrip()
        {
            foreach (ToolStripItem item in mToolStrip.Items)
            {
                Command command = item.Tag as Command;
                if (command != null)
                {
                    CommandContext cc = new CommandContext(command);
                    cc.InUpdate = true;
                    OnCommand(cc);
                    item.Enabled = cc.Enabled;
                    if (command is MiscCurrentWarningCommand)
                    {
                        item.Text = CurrentWarning;
                    }
                }
            }
        }
    }
}
