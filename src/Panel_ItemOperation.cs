using System.Collections.Generic;

// The panel that works on several items at once, such as decomposing them.
public class Panel_ItemOperation : IPanel
{
    public enum OptType
    {
        Decompose
    }

    public OptType Type;
    public List<Share.CardInfo> List;
    public Share.CardInfo Card;

    protected override void OnAwake()
    {
        UI.AddPanel<Panel_ItemOperation>(this);
    }

    public void Init(OptType type, List<Share.CardInfo> list, Share.CardInfo card)
    {
        Type = type;
        List = list;
        Card = card;
    }
}
