using Message.Server.Game.Protocol.ZC;

namespace NET {
    // The requests to the game server; this is the one place that talks to it.
    public static class GAME_REQ {
        public static void RequestConnectToLogin() {
            GameServer.ConnectToLogin();
        }

        public static void Request_Login(string loginKey, string address) {
            Singleton<RefreshTimer>.inst.Sync(GameServer.Login(loginKey, address));
        }

        // The reply carries the time of the rewarded share, so only the first share of a week is rewarded.
        public static void Request_FBShare() {
            Singleton<SDKUtil>.inst.LastFBTime = GameServer.FBShare().ToString();
        }

        public static void Request_OrderId(string orderId) {
            GameServer.OrderId(orderId);
        }

        public static PKS_ZC_CARD_EQUIP Request_CardEquip(ulong uid) {
            return GameServer.CardEquip(uid);
        }

        public static PKS_ZC_CARD_UNEQUIP Request_CardUnequip(ulong uid) {
            return GameServer.CardUnequip(uid);
        }

        public static PKS_ZC_CARD_REMOVE Request_CardSell(ulong uid) {
            return GameServer.CardSell(uid);
        }
    }
}
