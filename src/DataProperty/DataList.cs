/*
 * Parses tab-separated text into rows keyed by their first cell, each row mapping the header's
 * column names to its cells.
 */
using System.Collections.Generic;

namespace DataProperty {
    // A tab-separated data table: the first line names the columns, the first column names the row.
    public class DataList {
        Dictionary<string, Data> mRows = new Dictionary<string, Data>();

        public DataList(string text) {
            // Removing carriage returns lets Windows line endings split cleanly.
            string[] lines = text.Replace("\r", string.Empty).Split('\n');
            string[] columns = lines[0].Split('\t');
            for (int i = 1; i < lines.Length; i++) {
                if (lines[i] == string.Empty) {
                    continue;
                }
                string[] cells = lines[i].Split('\t');
                Dictionary<string, string> values = new Dictionary<string, string>();
                // A short row just lacks the missing columns, and cells past the header are
                // dropped.
                for (int c = 0; c < columns.Length && c < cells.Length; c++) {
                    values[columns[c]] = cells[c];
                }
                // A repeated first cell replaces the earlier row.
                mRows[cells[0]] = new Data(cells[0], values);
            }
        }

        public Data Get(string name) {
            Data row;
            return mRows.TryGetValue(name, out row) ? row : null;
        }
    }
}
