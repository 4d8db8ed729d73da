namespace Message.Server.Game.Protocol.ZC
{
    // A baptize mark of a card: how many of its natures are full.
    public class PKS_ZC_BAPTIZE_NatureGrade
    {
        public int fullNatureCount;
    }
}
