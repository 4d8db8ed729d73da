using System.Collections.Generic;

namespace DataProperty {
    // A row of a data table: its name and its values by column.
    public class Data {
        Dictionary<string, string> mValues;

        public Data(string name, Dictionary<string, string> values) {
            Name = name;
            mValues = values;
        }

        public string Name { get; private set; }

        public string GetString(string column) {
            string value;
            return mValues.TryGetValue(column, out value) ? value : string.Empty;
        }
    }
}
