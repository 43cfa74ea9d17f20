// Stand-in for the host application's kit TELTATRO.CatapultProjectUserInterfaceKit, which is not
// here: only the members that the editor calls.
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CatapultProjectKit;

namespace TELTATRO.CatapultProjectUserInterfaceKit
{
    /// <summary>
    /// Lets the user pick one of the project's variables, the recent ones first.
    /// </summary>
    public class SelectVariableDialog : Dialog
    {
        private readonly ListBox mList = new ListBox();

        public SelectVariableDialog()
        {
            Text = "Select Variable";
            mList.Name = "mList";
            mList.Dock = DockStyle.Fill;
            Button ok = new Button();
            ok.Name = "mOK";
            ok.Text = SharedStrings.DialogOK;
            ok.DialogResult = DialogResult.OK;
            Button cancel = new Button();
            cancel.Name = "mCancel";
            cancel.Text = SharedStrings.DialogCancel;
            cancel.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.AutoSize = true;
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(mList);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public CatapultProject Project { get; set; }

        /// <summary>
        /// The full name of the chosen variable.
        /// </summary>
        public string Selected { get { return mList.SelectedItem as string; } }

        override protected void OnDialogInit(System.EventArgs e)
        {
            base.OnDialogInit(e);
            if (Project != null)
            {
                var recent = VariableManager.Instance.Recent.Where(Project.Variables.ContainsKey);
                mList.Items.AddRange(recent.Concat(Project.Variables.Keys.Except(recent)).ToArray());
                mList.SelectedIndex = mList.Items.Count > 0 ? 0 : -1;
            }
        }
    }

    public class ShowVariablesCommand : Command
    {
        public ShowVariablesCommand()
            : base("Show Variables")
        {
        }
    }
}
