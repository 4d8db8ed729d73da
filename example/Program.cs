/*
 * Builds a player with a worn Iron Sword and a stronger Orange Sword, opens the equip detail popup
 * for the stronger one, prints every active label and sprite on it and clicks its Equip button
 * through the click stub. Then it starts the SDK, runs frames until the sign-in callback fires,
 * asks for a payment and prints the text of the floating box left under the UI root.
 */
using System;
using System.Collections.Generic;
using Share;
using UnityEngine;

// The one short example: plays the engine's part (frames, clicks) and makes the calls the rest of
// the game would make: the item popup of the bag, then the SDK's start-up, sign-in and a payment.
public static class Program
{
    public static void Main()
    {
        PLAYER.CurrentActorInfo = new ActorInfo { uid = 7, name = "Hero", level = 30 };
        CardInfo worn = Sword(1, "Iron Sword", 120);
        worn.IsEquipped = true;
        CardInfo better = Sword(2, "Orange Sword", 300);
        better.Quality = 4;
        better.Star = 11;
        better.StarRatio = 15;
        better.RefineLevel = 2;
        better.jewelList.Add(new CardInfo { ID = 501 });
        PLAYER.Cards = new List<CardInfo> { worn, better };
        // Slot 1 matches the ItemType that Sword sets, so the worn sword's uid is what the better
        // one is compared against.
        PLAYER.equipSlots[1] = worn.uid;

        ListItem_ItemNew item = new GameObject("item").AddComponent<ListItem_ItemNew>();
        item.mCardInfo = better;
        Panel_EquipDetail popup = UI.GetPanel<Panel_EquipDetail>();
        popup.Init(item, new Vector2(1f, 1f));
        popup.SetVisible(true);
        Engine.Frame();
        Console.WriteLine("--- the popup's screen ---");
        PrintScreen(popup.transform, string.Empty);
        Console.WriteLine("--- click: Equip ---");
        UICamera.Click(popup.transform.Find("right/btns/Equip").gameObject);
        Console.WriteLine("popup shown: " + popup.gameObject.activeSelf + ", worn in slot 1: " + PLAYER.equipSlots[1]);

        Console.WriteLine("--- the SDK ---");
        bool signedIn = false;
        SDKUtil sdk = Singleton<SDKUtil>.inst;
        sdk.InitSDK(() => signedIn = true);
        // The callback given to InitSDK sets the flag; until then each pass runs one more engine
        // frame.
        while (!signedIn)
            Engine.Frame();
        Console.WriteLine("signed in: token " + sdk.Token + ", channel " + sdk.Channel);
        sdk.PayForProduct("diamond_60", "60 Diamonds", 600, "1", 0);
        // Object.Instantiate names a copy after its prefab with (Clone) added, which is how the
        // floating box is found here.
        Transform box = UI.Root.transform.Find("FloatingBox(Clone)/Text");
        Console.WriteLine("payment: " + box.GetComponent<UILabel>().text);
    }

    static CardInfo Sword(ulong uid, string name, int score)
    {
        CardInfo card = new CardInfo { uid = uid, ID = 100 + (int)uid, Name = name, Type = (int)MainType.Equip, ItemType = 1, Quality = 2, levelLimit = 20, PowerScore = score, EquipScore = score, IconName = "sword_" + uid, ItemDescription = "A sword.", ShowDecombineBtn = true, CanDecompose = true };
        // Attack is half the score: 120 gives 60, 300 gives 150.
        card.BaseProp[1] = new PropInfo { CName = "Attack", Num = score / 2 };
        card.BaseProp[2] = new PropInfo { CName = "Crit", Num = 5 };
        return card;
    }

    // Each active label's text and sprite's name, by path.
    static void PrintScreen(Transform node, string path)
    {
        // An inactive node hides its whole subtree.
        if (!node.gameObject.activeSelf)
            return;
        UILabel label = node.GetComponent<UILabel>();
        UISprite sprite = node.GetComponent<UISprite>();
        if (label != null && label.enabled && label.text != string.Empty)
            Console.WriteLine(path + ": " + label.text);
        if (sprite != null && sprite.enabled && sprite.spriteName != string.Empty)
            Console.WriteLine(path + ": [" + sprite.spriteName + "]");
        for (int i = 0; i < node.childCount; i++)
            PrintScreen(node.GetChild(i), path + (path == string.Empty ? string.Empty : "/") + node.GetChild(i).gameObject.name);
    }
}
