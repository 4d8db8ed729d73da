// The player's bag.
public class Panel_PackageNew : IPanel
{
    public enum TabType
    {
        /// <summary>
        /// Tab values follow MainType, so the Equip tab is 1.
        /// </summary>
        Equip = MainType.Equip
    }

    protected override void OnAwake()
    {
        UI.AddPanel<Panel_PackageNew>(this);
    }
}
