/*
 * Shared test fixtures that rebuild all static game, SDK and server state before each test.
 * Because that state is static, tests in the assembly run one at a time. Helpers create equipment
 * cards, open the equipment popup the way the bag does, look up children of a panel by transform
 * path and read the newest floating message.
 */
using System.Collections.Generic;
using game;
using Share;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh game for each test: an empty scene, a level 30 player with no cards, the SDK's and the
// game server's default state.
public static class World
{
    /// <summary>
    /// A snapshot taken once, when World's static fields are first initialized. Reset gives each
    /// test a fresh copy, so removals made in one test do not carry over to the next.
    /// </summary>
    static readonly HashSet<string> sSupported = new HashSet<string>(Game.Supported);

    public static void Reset()
    {
        Engine.Reset();
        PLAYER.CurrentActorInfo = new ActorInfo { uid = 7, name = "Hero", level = 30 };
        PLAYER.CurrentActor = null;
        PLAYER.Cards = new List<CardInfo>();
        // Thirteen slots; Card puts worn items in slot 1.
        PLAYER.equipSlots = new ulong[13];
        PLAYER.PackCntMax = 100;
        PLAYER.InitFinish = false;
        ServerManager.Instance.CurServer = null;
        GameServer.Requests.Clear();
        Game.Calls.Clear();
        Game.Inited = false;
        Game.ChannelId = "160243";
        Game.UserId = "10001";
        Game.Guest = false;
        Game.ServerCode = "1";
        Game.Supported = new HashSet<string>(sSupported);
        // Answer 1 is a failed payment, so PayForProduct shows "Payment failed." by default.
        GameIAP.PayAnswer = 1;
        Application.hasQuit = false;
    }

    // An equipment card of slot 1 in the player's cards, worn when asked.
    public static CardInfo Card(ulong uid, int score, bool worn = false)
    {
        // The score feeds both PowerScore and EquipScore, and also the Attack base property.
        CardInfo card = new CardInfo { uid = uid, ID = (int)uid, Name = "Sword" + uid, Type = (int)MainType.Equip, ItemType = 1, Quality = 2, levelLimit = 20, PowerScore = score, EquipScore = score, IconName = "sword", ItemDescription = "A sword.", IsEquipped = worn };
        card.BaseProp[1] = new PropInfo { CName = "Attack", Num = score };
        card.BaseProp[2] = new PropInfo { CName = "Crit", Num = 5 };
        PLAYER.Cards.Add(card);
        if (worn)
            PLAYER.equipSlots[1] = uid;
        return card;
    }

    /// <summary>
    /// The list item from the latest Open, kept so tests can inspect it after popup actions.
    /// </summary>
    public static ListItem_ItemNew Item;

    // Opens the popup as the bag does: at the item's place, the item selected.
    public static Panel_EquipDetail Open(CardInfo card, float dirY = -1f, bool showBtns = true, bool isOthers = false)
    {
        ListItem_ItemNew item = new GameObject("item").AddComponent<ListItem_ItemNew>();
        item.mCardInfo = card;
        item.Selected = true;
        Item = item;
        Panel_EquipDetail popup = UI.GetPanel<Panel_EquipDetail>();
        // The position is cleared before Init, which places the popup relative to the item, in the
        // direction of dirY.
        popup.transform.localPosition = Vector3.zero;
        popup.Init(item, new Vector2(0f, dirY), showBtns, isOthers);
        popup.SetVisible(true);
        return popup;
    }

    public static T Get<T>(Component panel, string path) where T : Component
    {
        // Transform.Find returns null when the path does not exist, so a wrong path fails here
        // with a null reference.
        return panel.transform.Find(path).GetComponent<T>();
    }

    public static string Text(Component panel, string path)
    {
        return Get<UILabel>(panel, path).text;
    }

    public static bool Shown(Component panel, string path)
    {
        // activeInHierarchy, so an object whose parent is hidden counts as not shown.
        return panel.transform.Find(path).gameObject.activeInHierarchy;
    }

    public static void Click(Component panel, string path)
    {
        UICamera.Click(panel.transform.Find(path).gameObject);
    }

    // The text of the last floating box, or null.
    public static string Floating()
    {
        // Scans every root child and keeps the last FloatingBox clone. It returns null when there
        // is none.
        string text = null;
        for (int i = 0; i < UI.Root.transform.childCount; i++)
        {
            Transform box = UI.Root.transform.GetChild(i);
            if (box.gameObject.name == "FloatingBox(Clone)")
                text = Text(box, "Text");
        }
        return text;
    }
}
