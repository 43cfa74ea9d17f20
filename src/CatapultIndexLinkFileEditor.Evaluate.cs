using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.CatapultProjectKit;

namespace TELTATRO.CatapultIndexLinkFileEditorKit
{
    public partial class CatapultIndexLinkFileEditor
    {
        /// <summary>
        /// Sets the evaluatedColumn cell of the row, or of every row when row is null, to the text
        /// of its column cell with each variable reference replaced by the variable's value in
        /// Project. A name that the project lacks, or a null Project, leaves the text as written.
        /// </summary>
        private void EvaluateColumn(DataGridViewRow row, string column, string evaluatedColumn)
        {
            IEnumerable<DataGridViewRow> rows = row != null ? new[] { row } : GridView.Rows.Cast<DataGridViewRow>();
            foreach (DataGridViewRow r in rows)
            {
                string text = Convert.ToString(r.Cells[column].Value);
                if (Project != null)
                {
                    foreach (KeyValuePair<string, string> variable in Project.Variables)
                    {
                        text = text.Replace(VariableFormatter.FormatTextVariable(variable.Key), variable.Value);
                    }
                }
                // Set only when it differs, since each set raises CellValueChanged, which
                // evaluates the row again.
                if (!Equals(r.Cells[evaluatedColumn].Value, text))
                {
                    r.Cells[evaluatedColumn].Value = text;
                }
            }
        }
    }
}
