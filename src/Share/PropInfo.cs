namespace Share
{
    // A stat of a card: its shown name and value.
    public class PropInfo
    {
        public string CName;
        public int Num;
    }
}
