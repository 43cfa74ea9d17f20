// Stand-in for the host application's kit TELTATRO.AppKit, which is not here: only the members
// that the editor calls, and what the example needs. The host's images are blank placeholders.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.XmlKit;
using TELTATRO.GridViewEditorKit;

namespace TELTATRO.AppKit
{
    public interface IUrl
    {
        object Tag { get; }
    }

    public class Url : Uri, IUrl
    {
        public Url(string url, UriKind kind)
            : base(url, kind)
        {
        }

        /// <summary>
        /// What the link points at, such as an index link that the editor selects.
        /// </summary>
        public object Tag { get; set; }
    }

    public static class SharedStrings
    {
        public static readonly string DialogOK = "OK";
        public static readonly string DialogCancel = "Cancel";
    }

    public class ExternalImageManager
    {
        public static readonly ExternalImageManager Shared = new ExternalImageManager();

        /// <summary>
        /// The host's art is not here, so the list holds one blank 16x16 placeholder.
        /// </summary>
        public ImageList GetImageList(Url url)
        {
            ImageList list = new ImageList();
            list.Images.Add(new Bitmap(16, 16));
            return list;
        }
    }

    /// <summary>
    /// Keeps the project that the host has open.
    /// </summary>
    public static class RootEditor
    {
        public static object CurrentProject { get; set; }

        public static object GetCurrentProject()
        {
            return CurrentProject;
        }
    }

    public class CommandContext
    {
        public CommandContext(Command command, object param = null)
        {
            Command = command;
            Param = param;
        }

        public Command Command { get; }
        public object Param { get; }
        /// <summary>
        /// True while the UI asks only whether the command is enabled.
        /// </summary>
        public bool InUpdate { get; set; }
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// A toolstrip command: its button sends a CommandContext to the editor's OnCommand.
    /// </summary>
    public abstract class Command
    {
        private readonly string mText;

        protected Command(string text)
        {
            mText = text;
        }

        public void AddTo(GridViewEditor editor, ToolStrip strip)
        {
            ToolStripButton button = new ToolStripButton(mText);
            button.Tag = this;
            button.Click += delegate { editor.OnCommand(new CommandContext(this)); };
            strip.Items.Add(button);
        }

        public static void AddLabelTo(ToolStrip strip, string text)
        {
            strip.Items.Add(new ToolStripLabel(text));
        }

        public static void AddSeparatorTo(ToolStrip strip)
        {
            strip.Items.Add(new ToolStripSeparator());
        }
    }

    public class ViewToggleShowInfoBarCommand : Command { public ViewToggleShowInfoBarCommand() : base("Info Bar") { } }
    public class EditNewCommand : Command { public EditNewCommand() : base("New") { } }
    public class EditPropertiesCommand : Command { public EditPropertiesCommand() : base("Properties") { } }
    public class EditCutCommand : Command { public EditCutCommand() : base("Cut") { } }
    public class EditCopyCommand : Command { public EditCopyCommand() : base("Copy") { } }
    public class EditPasteCommand : Command { public EditPasteCommand() : base("Paste") { } }
    public class EditDeleteCommand : Command { public EditDeleteCommand() : base("Delete") { } }

    /// <summary>
    /// Its button shows the editor's CurrentWarning; a click shows CurrentLongWarning.
    /// </summary>
    public class MiscCurrentWarningCommand : Command { public MiscCurrentWarningCommand() : base("") { } }

    /// <summary>
    /// A modal dialog. Each control named sync_attribute_X edits attribute X of the node that the
    /// dialog was run on: a TextBox by its Text, a GroupBox by the Tag of its checked RadioButton.
    /// </summary>
    public class Dialog : Form
    {
        private const string SyncPrefix = "sync_attribute_";
        private readonly ToolTip mToolTip = new ToolTip();
        private Control mOwner;
        internal XmlNode EditNode { get; set; }

        public string HelpSystemCSHID { get; set; }
        /// <summary>
        /// When true, OK writes the values back into the node through the caller editor.
        /// </summary>
        public bool RunOperationOnAccept { get; set; }

        public DialogResult Run(Control owner)
        {
            mOwner = owner;
            foreach (Control c in AllControls(this))
            {
                c.Click += delegate { OnControlClicked(c); OnUpdateUI(c); };
            }
            InitLocalizedStrings();
            OnDialogInit(EventArgs.Empty);
            return ShowDialog(owner.FindForm());
        }

        /// <summary>
        /// The editor that the dialog was run for.
        /// </summary>
        public GridViewEditor FindCallerEditor()
        {
            return mOwner as GridViewEditor;
        }

        public void SetToolTip(Control control, string text)
        {
            mToolTip.SetToolTip(control, text);
        }

        public virtual void InitLocalizedStrings()
        {
        }

        /// <summary>
        /// Loads the bound controls from the node.
        /// </summary>
        protected virtual void OnDialogInit(EventArgs e)
        {
            foreach (Control c in SyncControls())
            {
                string value = EditNode.GetAttributeString(c.Name.Substring(SyncPrefix.Length));
                if (c is GroupBox)
                {
                    foreach (RadioButton radio in c.Controls.OfType<RadioButton>().Where(r => Equals(r.Tag, value)))
                    {
                        radio.Checked = true;
                    }
                }
                else
                {
                    c.Text = value;
                }
            }
        }

        protected virtual void OnDialogVisible(EventArgs e)
        {
        }

        protected virtual void OnValidateInput(CancelEventArgs e)
        {
        }

        /// <summary>
        /// Writes the bound controls back into the node, then the editor shows its row anew.
        /// </summary>
        protected virtual void OnAcceptInput(EventArgs e)
        {
            GridViewEditor editor = FindCallerEditor();
            if (!RunOperationOnAccept || editor == null || EditNode == null)
            {
                return;
            }
            foreach (Control c in SyncControls())
            {
                string value = c is GroupBox
                    ? c.Controls.OfType<RadioButton>().Where(r => r.Checked).Select(r => r.Tag as string).FirstOrDefault()
                    : c.Text;
                if (value != null)
                {
                    editor.SetColumn(EditNode, c.Name.Substring(SyncPrefix.Length), value);
                }
            }
            editor.ShowNode(EditNode);
        }

        protected virtual bool OnControlClicked(Control c)
        {
            return false;
        }

        protected virtual void OnUpdateUI(Control c)
        {
        }

        override protected void OnShown(EventArgs e)
        {
            base.OnShown(e);
            OnDialogVisible(e);
        }

        /// <summary>
        /// OK runs OnValidateInput, which can keep the dialog open, then OnAcceptInput.
        /// </summary>
        override protected void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (DialogResult == DialogResult.OK)
            {
                CancelEventArgs validate = new CancelEventArgs();
                OnValidateInput(validate);
                e.Cancel = validate.Cancel;
                if (!e.Cancel)
                {
                    OnAcceptInput(EventArgs.Empty);
                }
            }
        }

        private IEnumerable<Control> SyncControls()
        {
            return AllControls(this).Where(c => c.Name.StartsWith(SyncPrefix));
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in AllControls(c))
                {
                    yield return child;
                }
            }
        }
    }
}
