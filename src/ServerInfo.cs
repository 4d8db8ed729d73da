// A game server: its id, and the name and address the SDK gives it.
public class ServerInfo {
    public int RealID;
    public string HKName = string.Empty;
    public string HKAddress = string.Empty;
}
