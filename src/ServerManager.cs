using DataProperty;

// The game servers: the current one, and each by its code in the Server table.
public class ServerManager {
    public static ServerManager Instance = new ServerManager();

    public ServerInfo CurServer;

    public ServerInfo GetHKServer(string code) {
        Data row = DataListManager.inst.GetDataList("Server").Get(code);
        if (row == null) {
            return null;
        }
        ServerInfo server = new ServerInfo();
        server.RealID = int.Parse(row.GetString("RealID"));
        return server;
    }
}
