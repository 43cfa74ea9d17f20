/*
 * Edits one index link: a term, a linked term and a link type chosen by radio button. Each text
 * box has a button that inserts a project variable at the caret. Variables come from the calling
 * editor's project, so this dialog must be opened by a CatapultIndexLinkFileEditor. Localized
 * strings replace the designer text, and the term box takes focus when the dialog becomes visible.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using TELTATRO.AppKit;
using TELTATRO.GridViewEditorKit;
using TELTATRO.CatapultProjectKit;

namespace TELTATRO.CatapultIndexLinkFileEditorKit
{
    /// <summary>
    /// Properties dialog for one index link row. Controls named sync_attribute_X are bound
    /// to the X attribute of the row's node, and the radio buttons' Tag values ("see", "seealso",
    /// "sortas") match the LinkType values the editor reads.
    /// </summary>
    public class IndexLinkBasicDialogPage : Dialog
    {
        /// <summary>
        /// A direct cast, so a caller editor of any other type throws InvalidCastException.
        /// </summary>
        public CatapultProject Project { get { return (((CatapultIndexLinkFileEditor)FindCallerEditor()).Project); } }
        public IndexLinkBasicDialogPage()
        {
            InitializeComponent();
            // Both variable buttons load the same resource image list and show its first image.
            mInsertVariableButton.ImageList = ExternalImageManager.Shared.GetImageList(new Url("resources:Images/Commands/TextInsertVariableCommand.Image.bmp", UriKind.RelativeOrAbsolute));
            mInsertVariableButton.ImageIndex = 0;
            SetToolTip(mInsertVariableButton, StringResources.Get(22, "Select Variable"));
            mInsertLinkedTermVariableButton.ImageList = ExternalImageManager.Shared.GetImageList(new Url("resources:Images/Commands/TextInsertVariableCommand.Image.bmp", UriKind.RelativeOrAbsolute));
            mInsertLinkedTermVariableButton.ImageIndex = 0;
            SetToolTip(mInsertLinkedTermVariableButton, StringResources.Get(23, "Select Variable"));
        }
        /// <summary>
        /// String ids 4, 5 and 8 are shared with the editor's GetDisplayColumn, so the radio labels
        /// match the grid's LinkType text.
        /// </summary>
        public override void InitLocalizedStrings()
        {
            base.InitLocalizedStrings();
            groupBox1.Text = StringResources.Get(1, "Term. Use colons (:) to separate levels");
            label1.Text = StringResources.Get(3, "Linked Term. Use colons (:) to separate levels");
            mSeeAlso.Text = StringResources.Get(4, "See Also");
            this.Text = StringResources.Get(6, "Index Link");
            sync_attribute_LinkType.Text = StringResources.Get(2, "Link");
            mSee.Text = StringResources.Get(5, "See");
            mSortAs.Text = StringResources.Get(8, "Sort As");
            mCancel.Text = SharedStrings.DialogCancel;
            mOK.Text = SharedStrings.DialogOK;
        }
        protected override void OnAcceptInput(EventArgs e)
        {
            base.OnAcceptInput(e);
        }
        protected override bool OnControlClicked(Control c)
        {
            return base.OnControlClicked(c);
        }
        protected override void OnDialogInit(EventArgs e)
        {
            base.OnDialogInit(e);
        }
        protected override void OnDialogVisible(EventArgs e)
        {
            base.OnDialogVisible(e);
            // The term box is focused only once the dialog is visible.
            sync_attribute_Term.Select();
        }
        protected override void OnUpdateUI(Control e)
        {
            base.OnUpdateUI(e);
        }
        protected override void OnValidateInput(CancelEventArgs e)
        {
            base.OnValidateInput(e);
        }

        private void mInsertVariableButton_Click(object sender, EventArgs e)
        {
            InsertVariable(sync_attribute_Term);
        }

        private void mInsertLinkedTermVariableButton_Click(object sender, EventArgs e)
        {
            InsertVariable(sync_attribute_LinkedTerm);
        }

        /// <summary>
        /// Nothing changes if the variable dialog is cancelled. On OK, any selected text is
        /// replaced by the formatted variable, which is otherwise inserted at the caret. For
        /// example, in "Hello world" with "world" selected (start 6, length 5), the text becomes
        /// "Hello " and then has the variable inserted at 6. The variable is then added to the
        /// recent list.
        /// </summary>
        private void InsertVariable(TextBox textbox)
        {
            using (TELTATRO.CatapultProjectUserInterfaceKit.SelectVariableDialog v = new TELTATRO.CatapultProjectUserInterfaceKit.SelectVariableDialog())
                {
                    v.Project = Project;
                    if (v.Run(this) == DialogResult.OK)
                    {
                        // The caret position is read before Text is reassigned by Remove and
                        // Insert.
                        int i = textbox.SelectionStart;
                        string s = VariableFormatter.FormatTextVariable(v.Selected);
                        // handle selection of text
                        if (textbox.SelectionLength > 0)
                            textbox.Text = textbox.Text.Remove(i, textbox.SelectionLength);

                        textbox.Text = textbox.Text.Insert(i, s);
                        VariableManager.Instance.AddToRecent(v.Selected);
                        textbox.Focus();
                    }
                }
        }
        #region
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.mInsertVariableButton = new System.Windows.Forms.Button();
            this.sync_attribute_Term = new System.Windows.Forms.TextBox();
            this.sync_attribute_LinkType = new System.Windows.Forms.GroupBox();
            this.mInsertLinkedTermVariableButton = new System.Windows.Forms.Button();
            this.mSortAs = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.mSeeAlso = new System.Windows.Forms.RadioButton();
            this.sync_attribute_LinkedTerm = new System.Windows.Forms.TextBox();
            this.mSee = new System.Windows.Forms.RadioButton();
            this.mOK = new System.Windows.Forms.Button();
            this.mCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.sync_attribute_LinkType.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.mInsertVariableButton);
            this.groupBox1.Controls.Add(this.sync_attribute_Term);
            this.groupBox1.Location = new System.Drawing.Point(13, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(460, 72);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Term. Use colons (:) to separate levels";
            // 
            // mInsertVariableButton
            // 
            this.mInsertVariableButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mInsertVariableButton.Location = new System.Drawing.Point(410, 28);
            this.mInsertVariableButton.Name = "mInsertVariableButton";
            this.mInsertVariableButton.Size = new System.Drawing.Size(30, 24);
            this.mInsertVariableButton.TabIndex = 17;
            this.mInsertVariableButton.Click += new System.EventHandler(this.mInsertVariableButton_Click);
            // 
            // sync_attribute_Term
            // 
            this.sync_attribute_Term.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sync_attribute_Term.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sync_attribute_Term.Location = new System.Drawing.Point(18, 29);
            this.sync_attribute_Term.Name = "sync_attribute_Term";
            this.sync_attribute_Term.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sync_attribute_Term.Size = new System.Drawing.Size(386, 22);
            this.sync_attribute_Term.TabIndex = 0;
            // 
            // sync_attribute_LinkType
            // 
            this.sync_attribute_LinkType.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sync_attribute_LinkType.Controls.Add(this.mInsertLinkedTermVariableButton);
            this.sync_attribute_LinkType.Controls.Add(this.mSortAs);
            this.sync_attribute_LinkType.Controls.Add(this.label1);
            this.sync_attribute_LinkType.Controls.Add(this.mSeeAlso);
            this.sync_attribute_LinkType.Controls.Add(this.sync_attribute_LinkedTerm);
            this.sync_attribute_LinkType.Controls.Add(this.mSee);
            this.sync_attribute_LinkType.Location = new System.Drawing.Point(13, 91);
            this.sync_attribute_LinkType.Name = "sync_attribute_LinkType";
            this.sync_attribute_LinkType.Size = new System.Drawing.Size(460, 163);
            this.sync_attribute_LinkType.TabIndex = 3;
            this.sync_attribute_LinkType.TabStop = false;
            this.sync_attribute_LinkType.Text = "Link";
            // 
            // mInsertLinkedTermVariableButton
            // 
            this.mInsertLinkedTermVariableButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mInsertLinkedTermVariableButton.Location = new System.Drawing.Point(410, 127);
            this.mInsertLinkedTermVariableButton.Name = "mInsertLinkedTermVariableButton";
            this.mInsertLinkedTermVariableButton.Size = new System.Drawing.Size(30, 24);
            this.mInsertLinkedTermVariableButton.TabIndex = 17;
            this.mInsertLinkedTermVariableButton.Click += new System.EventHandler(this.mInsertLinkedTermVariableButton_Click);
            // 
            // mSortAs
            // 
            this.mSortAs.AutoSize = true;
            this.mSortAs.Checked = true;
            this.mSortAs.Location = new System.Drawing.Point(18, 75);
            this.mSortAs.Name = "mSortAs";
            this.mSortAs.Size = new System.Drawing.Size(59, 17);
            this.mSortAs.TabIndex = 5;
            this.mSortAs.TabStop = true;
            this.mSortAs.Tag = "sortas";
            this.mSortAs.Text = "Sort As";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 110);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(223, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Linked Term. Use colons (:) to separate levels";
            // 
            // mSeeAlso
            // 
            this.mSeeAlso.AutoSize = true;
            this.mSeeAlso.Checked = true;
            this.mSeeAlso.Location = new System.Drawing.Point(18, 52);
            this.mSeeAlso.Name = "mSeeAlso";
            this.mSeeAlso.Size = new System.Drawing.Size(67, 17);
            this.mSeeAlso.TabIndex = 3;
            this.mSeeAlso.TabStop = true;
            this.mSeeAlso.Tag = "seealso";
            this.mSeeAlso.Text = "See Also";
            // 
            // sync_attribute_LinkedTerm
            // 
            this.sync_attribute_LinkedTerm.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sync_attribute_LinkedTerm.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sync_attribute_LinkedTerm.Location = new System.Drawing.Point(18, 128);
            this.sync_attribute_LinkedTerm.Name = "sync_attribute_LinkedTerm";
            this.sync_attribute_LinkedTerm.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sync_attribute_LinkedTerm.Size = new System.Drawing.Size(386, 22);
            this.sync_attribute_LinkedTerm.TabIndex = 2;
            // 
            // mSee
            // 
            this.mSee.AutoSize = true;
            this.mSee.Checked = true;
            this.mSee.Location = new System.Drawing.Point(18, 29);
            this.mSee.Name = "mSee";
            this.mSee.Size = new System.Drawing.Size(44, 17);
            this.mSee.TabIndex = 0;
            this.mSee.TabStop = true;
            this.mSee.Tag = "see";
            this.mSee.Text = "See";
            // 
            // mOK
            // 
            this.mOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOK.Location = new System.Drawing.Point(303, 260);
            this.mOK.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.mOK.Name = "mOK";
            this.mOK.Size = new System.Drawing.Size(85, 23);
            this.mOK.TabIndex = 7;
            this.mOK.Text = "OK";
            // 
            // mCancel
            // 
            this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancel.Location = new System.Drawing.Point(394, 260);
            this.mCancel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.mCancel.Name = "mCancel";
            this.mCancel.Size = new System.Drawing.Size(79, 23);
            this.mCancel.TabIndex = 8;
            this.mCancel.Text = "Cancel";
            // 
            // IndexLinkBasicDialogPage
            // 
            this.AcceptButton = this.mOK;
            this.CancelButton = this.mCancel;
            this.ClientSize = new System.Drawing.Size(485, 295);
            this.Controls.Add(this.mCancel);
            this.Controls.Add(this.mOK);
            this.Controls.Add(this.sync_attribute_LinkType);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(501, 331);
            this.Name = "IndexLinkBasicDialogPage";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.RunOperationOnAccept = true;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Index Link";
            this.TopMost = true;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.sync_attribute_LinkType.ResumeLayout(false);
            this.sync_attribute_LinkType.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox sync_attribute_Term;
        /// <summary>
        /// This GroupBox holds the three radio buttons, whose Tag values are the stored link types,
        /// along with the linked-term box and its variable button.
        /// </summary>
        private System.Windows.Forms.GroupBox sync_attribute_LinkType;
        private System.Windows.Forms.TextBox sync_attribute_LinkedTerm;
        private System.Windows.Forms.RadioButton mSee;
        private System.Windows.Forms.RadioButton mSeeAlso;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton mSortAs;
        /// <summary>
        /// Inserts into sync_attribute_Term.
        /// </summary>
        private System.Windows.Forms.Button mInsertVariableButton;
        /// <summary>
        /// Inserts into sync_attribute_LinkedTerm.
        /// </summary>
        private System.Windows.Forms.Button mInsertLinkedTermVariableButton;
        private System.Windows.Forms.Button mOK;
        private System.Windows.Forms.Button mCancel;
    }
}
