using System.Collections.Generic;
using DataProperty;
using Share;

// The player's state: the character, the cards and what is worn in each slot.
public static class PLAYER
{
    public static ActorInfo CurrentActorInfo = new ActorInfo();
    public static ActorInfo CurrentActor;
    public static string GameServerName = string.Empty;
    public static string IDFA = string.Empty;
    public static bool IsVisitor;
    public static bool InitFinish;

    public static List<CardInfo> Cards = new List<CardInfo>();
    // The uid worn in each slot, by item type; 0 is an empty slot.
    public static ulong[] equipSlots = new ulong[13];
    public static int PackCntMax = 100;

    public static CardInfo GetCardByUID(ulong uid)
    {
        return Cards.Find(c => c.uid == uid);
    }

    // The equipment in the bag that scores higher than what is worn in its slot.
    public static List<ulong> GetRecommendList()
    {
        List<ulong> list = new List<ulong>();
        foreach (CardInfo card in Cards)
        {
            if (card.IsEquipped || card.Type != (int)MainType.Equip)
            {
                continue;
            }
            CardInfo worn = GetCardByUID(equipSlots[card.ItemType]);
            if (worn == null || card.EquipScore > worn.EquipScore)
            {
                list.Add(card.uid);
            }
        }
        return list;
    }

    public static List<CardInfo> DecomposableList()
    {
        return Cards.FindAll(c => !c.IsEquipped && c.CanDecompose);
    }

    public static int GetPackgeItemCnt()
    {
        return Cards.FindAll(c => !c.IsEquipped).Count;
    }

    public static bool CheckInlayUnlock()
    {
        return CheckUnlock("Inlay");
    }

    public static bool CheckBaptizeUnlock()
    {
        return CheckUnlock("Baptize");
    }

    public static bool CheckRefineUnlock()
    {
        return CheckUnlock("Refine");
    }

    static bool CheckUnlock(string function)
    {
        Data row = DataListManager.inst.GetDataList("Unlock").Get(function);
        return CurrentActorInfo.level >= int.Parse(row.GetString("level"));
    }

    public static void UpdateItemEdge(UISprite sprite, CardInfo info)
    {
        sprite.spriteName = "item_edge_" + info.Quality;
    }
}
