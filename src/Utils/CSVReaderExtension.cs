/*
 * Extension methods that parse a string as CSV, either as one row of values or as a whole table
 * with an optional header row, and each call disposes its CSVReader when done.
 */
using System.Collections.Generic;
using System.Data;

namespace CoolStatGen.Utils
{
    public static class CSVReaderExtension
    {
        public static List<object> ReadCSVLine(this string input)
        {
            using (CSVReader reader = new CSVReader(input))
            {
                return reader.ReadRow();
            }
        }

        public static DataTable ReadCSVTable(this string input, bool headerRow)
        {
            using (CSVReader reader = new CSVReader(input))
            {
                return reader.CreateDataTable(headerRow);
            }
        }
    }
}
