namespace Message.Server.Game.Protocol.ZC
{
    // The game server's answer to a card equip request.
    public class PKS_ZC_CARD_EQUIP
    {
        public enum RESULT
        {
            SUCCESS,
            FAILED
        }

        public RESULT result;
    }
}
