namespace Message.Server.Game.Protocol.ZC
{
    // The game server's answer to a card unequip request.
    public class PKS_ZC_CARD_UNEQUIP
    {
        public enum RESULT
        {
            SUCCESS,
            FAILED
        }

        public RESULT result;
    }
}
