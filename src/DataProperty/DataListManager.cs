/*
 * Caches each table by name, so Resources/Data/<name> is read and parsed only on first request.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DataProperty {
    // Loads each data table from Resources/Data once and keeps it.
    public class DataListManager {
        public static DataListManager inst = new DataListManager();

        Dictionary<string, DataList> mLists = new Dictionary<string, DataList>();

        public DataList GetDataList(string name) {
            DataList list;
            if (!mLists.TryGetValue(name, out list)) {
                list = new DataList(Resources.Load<TextAsset>("Data/" + name).text);
                // Later calls with the same name get this instance without parsing again.
                mLists[name] = list;
            }
            return list;
        }
    }
}
