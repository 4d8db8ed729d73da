// The panel that reinforces a worn equipment item.
public class Panel_EquipOperation : IPanel
{
    public ulong EquipUid;

    protected override void OnAwake()
    {
        UI.AddPanel<Panel_EquipOperation>(this);
    }

    public void EnterFromEquipDetail(ulong uid)
    {
        EquipUid = uid;
    }
}
