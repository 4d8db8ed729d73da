using DataProperty;

// The game's texts by key, from the Label and Message tables; a missing key shows as itself.
public static class TEXT
{
    public static string LABEL(string key)
    {
        return Get("Label", key);
    }

    public static string MESSAGE(string key)
    {
        return Get("Message", key);
    }

    static string Get(string table, string key)
    {
        Data row = DataListManager.inst.GetDataList(table).Get(key);
        return row == null ? key : row.GetString("text");
    }
}
