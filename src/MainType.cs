// The main kinds of cards.
public enum MainType
{
    Equip = 1
}
