using NET;

namespace ui
{
    // The login panel: shows the chosen server and logs in to it.
    public class Panel_Login : IPanel
    {
        UILabel mServer;

        protected override void OnAwake()
        {
            UI.AddPanel<Panel_Login>(this);
            mServer = transform.Find("Server").GetComponent<UILabel>();
        }

        public void UpdateServerIP()
        {
            ServerInfo server = ServerManager.Instance.CurServer;
            mServer.text = server == null ? string.Empty : server.HKName + " " + server.HKAddress;
        }

        // With no known server the panel stays up for the player to choose one.
        public void ContinueGame()
        {
            if (ServerManager.Instance.CurServer == null)
            {
                SetVisible(true);
                return;
            }
            GAME_REQ.Request_Login(CFG.last_logined_id, ServerManager.Instance.CurServer.HKAddress);
        }
    }
}
