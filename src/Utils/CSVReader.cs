/*
 * Reads CSV text row by row. Fields are split on commas; a field in double quotes may hold
 * commas, line breaks and doubled quotes (""). Rows end with \n or \r\n, and a blank last line is
 * no row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace CoolStatGen.Utils
{
    public class CSVReader : IDisposable
    {
        private readonly StringReader reader;

        /// <summary>
        /// Takes the CSV text itself, not a file name.
        /// </summary>
        public CSVReader(string csv)
        {
            reader = new StringReader(csv.TrimEnd('\r', '\n'));
        }

        /// <summary>
        /// Returns the values of the next row, or null when no row is left.
        /// </summary>
        public List<object>? ReadRow()
        {
            if (reader.Peek() == -1)
                return null;

            List<object> row = new List<object>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            int c;
            while ((c = reader.Read()) != -1)
            {
                if (quoted)
                {
                    // A doubled quote inside a quoted field stands for one quote.
                    if (c == '"' && reader.Peek() == '"')
                        field.Append((char)reader.Read());
                    else if (c == '"')
                        quoted = false;
                    else
                        field.Append((char)c);
                }
                else if (c == '"')
                    quoted = true;
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\n')
                    break;
                else if (c != '\r')
                    field.Append((char)c);
            }
            row.Add(field.ToString());
            return row;
        }

        /// <summary>
        /// Reads every row left. With headerRow the first row names the columns; otherwise the
        /// columns get the names DataTable generates (Column1, Column2, ...).
        /// </summary>
        public DataTable CreateDataTable(bool headerRow)
        {
            DataTable table = new DataTable();
            List<object>? row = ReadRow();
            if (row == null)
                return table;

            foreach (object value in row)
            {
                table.Columns.Add(headerRow ? (string)value : null);
            }
            if (headerRow)
                row = ReadRow();
            for (; row != null; row = ReadRow())
            {
                table.Rows.Add(row.ToArray());
            }
            return table;
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
