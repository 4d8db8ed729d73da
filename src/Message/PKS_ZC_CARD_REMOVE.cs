using System.Collections.Generic;

namespace Message.Server.Game.Protocol.ZC
{
    // The game server's message that cards left the bag.
    public class PKS_ZC_CARD_REMOVE
    {
        public List<ulong> card_uid_list = new List<ulong>();
    }
}
