/*
 * Reads the command line, loads an optional variables file as the current project, opens the link
 * file and shows the editor in a window. The --select and --new options are not run while parsing;
 * each becomes an action that runs once the form is first shown, in the order given. Any failure
 * before the window is built prints one line to standard error and returns 1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CatapultIndexLinkFileEditorKit;

namespace IndexLinkEditorExample
{
    /// <summary>
    /// Does the host application's part: loads the project, opens the link file in the editor and
    /// shows the editor in a window. Ctrl+S saves the file.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            CatapultIndexLinkFileEditor editor = new CatapultIndexLinkFileEditor();
            List<Action> actions = new List<Action>();
            try
            {
                if (args.Length == 0)
                {
                    throw new ArgumentException("usage: IndexLinkEditorExample LINKFILE [VARIABLESFILE] [--select see|seealso|sortas TERM LINKEDTERM] [--new TERM LINKTYPE]");
                }
                int i = 1;
                // The second argument counts as the variables file only when it does not start
                // with "--", so options are read from index 1 or 2; for "a.ixl vars.xml --new T
                // see" parsing starts at index 2.
                if (args.Length > 1 && !args[1].StartsWith("--"))
                {
                    RootEditor.CurrentProject = new CatapultProject(args[i++]);
                }
                for (; i < args.Length; i++)
                {
                    if (args[i] == "--select")
                    {
                        // Each ++i takes one value, so "--select see Apple" reads past the end of
                        // args and the catch reports that an option lacks its values.
                        string type = args[++i], term = args[++i], linkedTerm = args[++i];
                        // The term is escaped, so a term with spaces still forms a valid absolute
                        // Url.
                        Url url = new Url("index:" + Uri.EscapeDataString(term), UriKind.Absolute);
                        // Only "sortas" makes a sort-as link, with the linked term as its sort
                        // text; any other type string, misspelled or not, goes into a see-also
                        // link as given.
                        url.Tag = type == "sortas" ? (object)new IndexSortAsLink(term, linkedTerm) : new IndexSeeAlsoLink(term, linkedTerm, type);
                        actions.Add(() => editor.SelectUrl(url));
                    }
                    else if (args[i] == "--new")
                    {
                        // The values are the term and the link type, in that order.
                        StringList param = new StringList { args[++i], args[++i] };
                        actions.Add(() => editor.OnCommand(new CommandContext(new EditNewCommand(), param)));
                    }
                    else
                    {
                        throw new ArgumentException("unknown option: " + args[i]);
                    }
                }
                editor.Init();
                editor.Open(args[0]);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e is IndexOutOfRangeException ? "an option lacks its values" : e.Message);
                return 1;
            }

            Form form = new Form();
            // With HideExtension set, "terms.ixl" gives the title "terms".
            form.Text = editor.HideExtension ? Path.GetFileNameWithoutExtension(args[0]) : Path.GetFileName(args[0]);
            form.Size = new Size(800, 450);
            editor.Dock = DockStyle.Fill;
            form.Controls.Add(editor);
            // KeyPreview lets the form see Ctrl+S before the focused grid does.
            form.KeyPreview = true;
            form.KeyDown += (sender, e) =>
            {
                // KeyData must match exactly, so Ctrl+Shift+S does not save.
                if (e.KeyData == (Keys.Control | Keys.S))
                {
                    editor.Save();
                }
            };
            form.Shown += delegate { actions.ForEach(action => action()); };
            Application.Run(form);
            return 0;
        }
    }
}
