/*
 * Plays the host's part for the tests. Open writes the variables and the link markup to temporary
 * files, sets or clears the static RootEditor.CurrentProject, then loads the editor and shows it
 * docked in a new form. Run passes a command to the editor wrapped in a CommandContext. WithDialog
 * answers the modal dialog that a command opens by hooking Application.Idle, which fires while
 * that dialog's message loop waits. Find, Node and Terms read a named control, the element held in
 * a grid row's Tag, and the terms in document order.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CatapultProjectKit;

namespace TELTATRO.CatapultIndexLinkFileEditorKit.Tests
{
    /// <summary>
    /// Does the host's part for the tests: opens a link file in the editor, shown in a window.
    /// </summary>
    static class Host
    {
        public const string Variables = "<Variables><Variable Name=\"General.CompanyName\">Acme</Variable></Variables>";

        public static CatapultIndexLinkFileEditor Open(string links, string variables = null)
        {
            // With no variables the project is set to null, so a project from an earlier test does
            // not carry over. It is set before the editor is created and opened.
            RootEditor.CurrentProject = variables == null ? null : new CatapultProject(Write(variables));
            CatapultIndexLinkFileEditor editor = new CatapultIndexLinkFileEditor();
            editor.Init();
            editor.Open(Write("<IndexLinks>" + links + "</IndexLinks>"));
            Form form = new Form();
            editor.Dock = DockStyle.Fill;
            form.Controls.Add(editor);
            form.Show();
            return editor;
        }

        public static bool Run(CatapultIndexLinkFileEditor editor, Command command, object param = null)
        {
            return editor.OnCommand(new CommandContext(command, param));
        }

        /// <summary>
        /// Runs the action while an Application.Idle handler hands the dialog of type T that it
        /// opens to work, once. A failure in work closes the dialog and is thrown here.
        /// </summary>
        public static void WithDialog<T>(Action action, Action<T> work) where T : Dialog
        {
            bool done = false;
            ExceptionDispatchInfo error = null;
            EventHandler idle = (sender, e) =>
            {
                // Only a visible dialog of type T counts, and the most recently opened one is
                // taken, which is the inner one when dialogs are nested.
                T dialog = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
                if (dialog != null && !done)
                {
                    // done is set before work runs, so later Idle events, including those raised
                    // while work is still busy, never hand the same dialog over twice.
                    done = true;
                    try
                    {
                        work(dialog);
                    }
                    catch (Exception x)
                    {
                        // The exception is captured rather than thrown inside the Idle handler.
                        // Closing the dialog ends its modal loop, so action returns and the
                        // failure is rethrown below with its original stack trace.
                        error = ExceptionDispatchInfo.Capture(x);
                        dialog.Close();
                    }
                }
            };
            Application.Idle += idle;
            try
            {
                action();
            }
            finally
            {
                // The handler comes off even when action throws, so it cannot fire during later
                // tests.
                Application.Idle -= idle;
            }
            // Reached when action returned without a visible dialog of type T ever being seen.
            if (!done)
            {
                throw new InvalidOperationException("no dialog was shown");
            }
            error?.Throw();
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        public static XmlElement Node(CatapultIndexLinkFileEditor editor, int row)
        {
            return (XmlElement)editor.GridView.Rows[row].Tag;
        }

        public static string[] Terms(CatapultIndexLinkFileEditor editor)
        {
            return editor.Document.GetElementsByTagName("IndexLink").Cast<XmlElement>().Select(e => e.GetAttribute("Term")).ToArray();
        }

        private static string Write(string text)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }
    }
}
