// The sprites that show a card's quality.
public static class COLOR_CARD
{
    public static string GetQualityTipTitle(int quality)
    {
        return "tiptitle_" + quality;
    }
}
