using System.Collections.Generic;
using Message.Server.Game.Protocol.ZC;
using Share;
using UnityEngine;
using Xunit;

public class PopupTests
{
    public PopupTests()
    {
        // xUnit makes a new instance for each test, so every test starts from a reset world.
        World.Reset();
    }

    [Fact]
    public void OpenShowsTheItemsDetails()
    {
        CardInfo card = World.Card(2, 300);
        card.RefineLevel = 2;
        card.levelLimit = 40;
        card.Quality = 4;
        card.Star = 11;
        card.StarRatio = 15;
        card.CanDecompose = card.ShowDecombineBtn = true;
        card.jewelList.Add(new CardInfo { ID = 501 });
        card.jewelVIPList.Add(new CardInfo { ID = 502 });
        card.baptizeList.Add(new PKS_ZC_BAPTIZE_NatureGrade { fullNatureCount = 3 });
        card.baptizeList.Add(new PKS_ZC_BAPTIZE_NatureGrade { fullNatureCount = 1 });
        Panel_EquipDetail popup = World.Open(card);

        // The +2 comes from RefineLevel 2.
        Assert.Equal("Sword2 +2", World.Text(popup, "right/BasicInfo/NameR"));
        Assert.Equal("Score 300", World.Text(popup, "right/BasicInfo/ScoreR"));
        Assert.Equal("Lv40", World.Text(popup, "right/BasicInfo/LevelR"));
        Assert.Equal(COLOR.PaleRedColor, World.Get<UILabel>(popup, "right/BasicInfo/LevelR").color);
        Assert.Equal(92, World.Get<UISprite>(popup, "right/BasicInfo/IconR").width);
        Assert.Equal("item_edge_4", World.Get<UISprite>(popup, "right/BasicInfo/IconBgR").spriteName);
        Assert.Equal("tiptitle_4", World.Get<UISprite>(popup, "right/BasicInfo/tiptitleR").spriteName);
        // Star 11 is one full tier of eight plus 3. Stars 1 to 3 take the next tier's green, and
        // the rest stay white.
        Assert.Equal("star_green", World.Get<UISprite>(popup, "right/BasicInfo/starsR/star3").spriteName);
        Assert.Equal("star_white", World.Get<UISprite>(popup, "right/BasicInfo/starsR/star4").spriteName);
        // The + 15% comes from StarRatio 15 and is added to every base stat line.
        Assert.Equal("Attack : 300 + 15%", World.Text(popup, "right/BaseProp/BasePropR/line"));
        Assert.Equal("Crit : 5 + 15%", World.Text(popup, "right/BaseProp/BasePropR/line(Clone)"));
        Transform jewels = popup.transform.Find("right/Inlay/MPRLine1/jewelGrid");
        // Two gems, one normal and one VIP, give two clones after the template child. The VIP gem
        // comes last, as child 2.
        Assert.Equal(new[] { "jewel", "jewel(Clone)", "jewel(Clone)" }, Names(jewels));
        Assert.Equal("materail_502_s", jewels.GetChild(2).GetComponent<UISprite>().spriteName);
        Transform marks = popup.transform.Find("right/Baptize/BPRLine1/baptizeGrid");
        Assert.Equal("sun1", marks.GetChild(1).GetComponent<UISprite>().spriteName);
        Assert.True(marks.GetChild(1).Find("Particle").gameObject.activeSelf);
        Assert.Equal("sun0", marks.GetChild(2).GetComponent<UISprite>().spriteName);
        Assert.Equal("A sword.", World.Text(popup, "right/Detail/DetailR"));
        // An unworn item that can be decomposed offers Sell and Decompose but not Reinforce.
        Assert.True(World.Shown(popup, "right/btns/Sell") && World.Shown(popup, "right/btns/Decompose"));
        Assert.False(World.Shown(popup, "right/btns/Reinforce"));
        Assert.Equal("Equip", World.Text(popup, "right/btns/Equip/Equip"));
        Assert.True(World.Get<UISprite>(popup, "right/BasicInfo/Recommend").enabled);
    }

    [Fact]
    public void ButtonsAndSectionsFollowTheItem()
    {
        PLAYER.CurrentActorInfo.level = 12;
        CardInfo worn = World.Card(1, 100, true);
        Panel_EquipDetail popup = World.Open(worn);
        Assert.True(World.Shown(popup, "right/btns/Reinforce"));
        Assert.False(World.Shown(popup, "right/btns/Sell") || World.Shown(popup, "right/btns/Decompose"));
        Assert.Equal("Equipped", World.Text(popup, "right/BasicInfo/Recommend/Recommend"));
        Assert.Equal("Unequip", World.Text(popup, "right/btns/Equip/Equip"));
        Assert.False(World.Shown(popup, "right/Inlay") || World.Shown(popup, "right/Baptize"));
        // A click inside the popup closes it, so the next Open starts from a closed popup.
        World.Click(popup, "right/Detail/DetailR");

        CardInfo gem = World.Card(3, 10);
        gem.ItemType = 10;
        gem.BaseProp.Clear();
        popup = World.Open(gem, 1f, false, true);
        // A gem's icon is 76 by 78, while equipment's is 92 wide.
        Assert.Equal(76, World.Get<UISprite>(popup, "right/BasicInfo/IconR").width);
        Assert.Equal(78, World.Get<UISprite>(popup, "right/BasicInfo/IconR").height);
        Assert.False(World.Shown(popup, "right/btns"));
        Assert.False(popup.transform.Find("right/btns/Equip").gameObject.activeSelf);
        // With no base stats, the template line reads "Nothing" instead of being hidden.
        Assert.Equal("Nothing", World.Text(popup, "right/BaseProp/BasePropR/line"));
        Assert.True(World.Shown(popup, "right/Inlay"));
    }

    /// <summary>
    /// stars / 8 picks the tier and stars % 8 how many stars show the next colour. 19 is tier 2
    /// with 3 blue over green; 63 is tier 7 with 7 red over pink.
    /// </summary>
    [Theory]
    [InlineData(0, 0, "", "star_black")]
    [InlineData(7, 7, "star_white", "star_black")]
    [InlineData(8, 0, "", "star_white")]
    [InlineData(19, 3, "star_blue", "star_green")]
    [InlineData(63, 7, "star_red", "star_pink")]
    public void StarsGoUpATierEveryEightStars(int stars, int upper, string upperSprite, string lowerSprite)
    {
        CardInfo card = World.Card(2, 300);
        card.Star = stars;
        Panel_EquipDetail popup = World.Open(card);
        for (int i = 1; i <= 8; i++)
            Assert.Equal(i <= upper ? upperSprite : lowerSprite, World.Get<UISprite>(popup, "right/BasicInfo/starsR/star" + i).spriteName);
    }

    [Fact]
    public void EachSectionStandsBelowTheLastAndTheBackgroundGrows()
    {
        CardInfo card = World.Card(2, 300);
        card.jewelList.Add(new CardInfo { ID = 501 });
        Panel_EquipDetail popup = World.Open(card);
        // 150 at first; base stats 72; gems 103; baptize 73; a 5 gap, the description 60 and 30 under it.
        Assert.Equal(-222f, popup.transform.Find("right/Inlay").localPosition.y);
        Assert.Equal(-325f, popup.transform.Find("right/Baptize").localPosition.y);
        Assert.Equal(-403f, popup.transform.Find("right/Detail").localPosition.y);
        Assert.Equal(488, World.Get<UISprite>(popup, "right/BgR").height);
    }

    [Theory]
    [InlineData(1f, 0f, 0f)]
    [InlineData(-1f, 0f, 200f)]
    [InlineData(1f, 400f, -40f)]
    [InlineData(-1f, 300f, 60f)]
    [InlineData(1f, -300f, 140f)]
    public void ThePopupStaysOnScreen(float dirY, float y, float expected)
    {
        Transform t = new GameObject("anchor").transform;
        t.localPosition = new Vector3(0f, y, 0f);
        IPanel panel = new GameObject("panel").AddComponent<IPanel>();
        Assert.Equal(expected, panel.GetScrConstraintOffset(new Vector2(0f, dirY), 360f, t, new Vector2(300f, 200f)).y);
    }

    [Fact]
    public void CompareShowsTheWornItemBeside()
    {
        CardInfo worn = World.Card(1, 100, true);
        worn.jewelList.Add(new CardInfo { ID = 501 });
        Panel_EquipDetail popup = World.Open(World.Card(2, 300));
        Assert.True(World.Shown(popup, "left"));
        Assert.Equal("Sword1", World.Text(popup, "left/BasicInfo/NameL"));
        Assert.Equal("Attack : 100", World.Text(popup, "left/BaseProp/BasePropL/line"));
        int taller = World.Get<UISprite>(popup, "left/BgL").height - World.Get<UISprite>(popup, "right/BgR").height;
        // The left side is moved up by the amount it is taller, 42 here.
        Assert.Equal(42, taller);
        Assert.Equal((float)taller, popup.transform.Find("left").localPosition.y);
        World.Click(popup, "right/Detail/DetailR");

        popup = World.Open(worn);
        // Opening the worn item itself shows no comparison.
        Assert.False(World.Shown(popup, "left"));
        World.Click(popup, "right/Detail/DetailR");
        // With slot 1 empty nothing is worn, so no comparison shows.
        PLAYER.equipSlots[1] = 0;
        Assert.False(World.Shown(World.Open(World.Card(3, 50)), "left"));
    }

    [Fact]
    public void EquipWearsTheItemUnlessTheWornOneIsStronger()
    {
        World.Card(1, 100, true);
        CardInfo weak = World.Card(2, 50);
        Panel_EquipDetail popup = World.Open(weak);
        World.Click(popup, "right/btns/Equip");
        // A weaker item is refused before any request reaches the server.
        Assert.Equal("The worn item is stronger.", World.Floating());
        Assert.Empty(GameServer.Requests);
        World.Click(popup, "right/Detail/DetailR");

        CardInfo strong = World.Card(3, 300);
        popup = World.Open(strong);
        World.Click(popup, "right/btns/Equip");
        Assert.Equal(new[] { "CardEquip 3" }, GameServer.Requests);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(3ul, PLAYER.equipSlots[1]);
        Assert.False(PLAYER.GetCardByUID(1).IsEquipped);
    }

    [Fact]
    public void UnequipPutsTheItemBackInTheBag()
    {
        CardInfo worn = World.Card(1, 100, true);
        // A bag with 0 slots refuses the unequip, and the item stays worn.
        PLAYER.PackCntMax = 0;
        Panel_EquipDetail popup = World.Open(worn);
        World.Click(popup, "right/btns/Equip");
        Assert.Equal("The bag is full.", World.Floating());
        Assert.True(worn.IsEquipped);

        PLAYER.PackCntMax = 10;
        World.Click(popup, "right/btns/Equip");
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(0ul, PLAYER.equipSlots[1]);
        // The unequipped item is counted in the bag again.
        Assert.Equal(1, PLAYER.GetPackgeItemCnt());
    }

    [Fact]
    public void SellAsksFirstForOrangeEquipment()
    {
        // This card has no quality set, so it sells at once without a question.
        Panel_EquipDetail popup = World.Open(World.Card(2, 10));
        World.Click(popup, "right/btns/Sell");
        Assert.Null(PLAYER.GetCardByUID(2));
        Assert.False(popup.gameObject.activeSelf);

        CardInfo orange = World.Card(3, 10);
        orange.Quality = 4;
        popup = World.Open(orange);
        World.Click(popup, "right/btns/Sell");
        Transform box = UI.Root.transform.Find("MessageBox_YesNo(Clone)");
        Assert.Equal("This is orange equipment. Sell it?", World.Text(box, "Text"));
        // Answering No keeps the card and sends nothing.
        World.Click(box, "No");
        Assert.NotNull(PLAYER.GetCardByUID(3));

        popup = World.Open(orange);
        World.Click(popup, "right/btns/Sell");
        World.Click(UI.Root.transform.Find("MessageBox_YesNo(Clone)"), "Yes");
        Assert.Null(PLAYER.GetCardByUID(3));
        // Only the two sales that went ahead reach the server.
        Assert.Equal(new[] { "CardSell 2", "CardSell 3" }, GameServer.Requests);
    }

    /// <summary>
    /// From the rows, type 1 asks at quality 5 and up or when refined, and type 2 asks only when
    /// refined. The quality question wins over the strengthened one, as red with refine 3 shows.
    /// </summary>
    [Theory]
    [InlineData(1, 5, 0, "This is gold equipment. Sell it?")]
    [InlineData(1, 7, 3, "This is red equipment. Sell it?")]
    [InlineData(1, 3, 1, "This is strengthened equipment. Sell it?")]
    [InlineData(2, 6, 1, "This is strengthened equipment. Sell it?")]
    [InlineData(2, 6, 0, null)]
    [InlineData(1, 3, 0, null)]
    public void SellConfirmation(int type, int quality, int refine, string question)
    {
        CardInfo card = World.Card(2, 10);
        card.Type = type;
        card.Quality = quality;
        card.RefineLevel = refine;
        World.Click(World.Open(card), "right/btns/Sell");
        Transform box = UI.Root.transform.Find("MessageBox_YesNo(Clone)");
        Assert.Equal(question, box == null ? null : World.Text(box, "Text"));
        // A card is kept exactly when the question is shown and left unanswered.
        Assert.Equal(question != null, PLAYER.GetCardByUID(2) != null);
    }

    [Fact]
    public void ReinforceOpensTheEquipOperationWhenUnlocked()
    {
        CardInfo worn = World.Card(1, 100, true);
        // Level 5 is below the unlock and level 10 reaches it, so the same click is first refused
        // and then opens the panel.
        PLAYER.CurrentActorInfo.level = 5;
        Panel_EquipDetail popup = World.Open(worn);
        World.Click(popup, "right/btns/Reinforce");
        Assert.Equal("This function is not open yet.", World.Floating());
        Assert.True(popup.gameObject.activeSelf);

        PLAYER.CurrentActorInfo.level = 10;
        World.Click(popup, "right/btns/Reinforce");
        Assert.Equal(1ul, UI.GetPanel<Panel_EquipOperation>().EquipUid);
        Assert.Equal(10000f, UI.GetPanel<Panel_PackageNew>().transform.localPosition.y);
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void DecomposeOpensTheItemOperation()
    {
        CardInfo card = World.Card(2, 10);
        card.CanDecompose = card.ShowDecombineBtn = true;
        // A second decomposable card in the bag, so the operation's list holds both.
        World.Card(3, 10).CanDecompose = true;
        Panel_EquipDetail popup = World.Open(card);
        World.Click(popup, "right/btns/Decompose");
        Panel_ItemOperation operation = UI.GetPanel<Panel_ItemOperation>();
        Assert.Equal(Panel_ItemOperation.OptType.Decompose, operation.Type);
        Assert.Equal(2, operation.List.Count);
        Assert.Same(card, operation.Card);
        Assert.Equal(10000f, UI.GetPanel<Panel_PackageNew>().transform.localPosition.y);
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void CloseOnAClickElsewherePutsThePopupBack()
    {
        World.Card(1, 100, true);
        CardInfo card = World.Card(2, 300);
        card.Star = 20;
        for (int i = 0; i < 3; i++)
            card.MountProp[i] = new PropInfo { CName = "Hp", Num = 10 };
        card.jewelList.Add(new CardInfo { ID = 501 });
        Panel_EquipDetail popup = World.Open(card);
        // The first screen is kept so a reopened popup can be compared with it. Clones or heights
        // left over from the first opening would change it.
        string first = Screen(popup);
        int height = World.Get<UISprite>(popup, "right/BgR").height;
        World.Click(popup, "right/BasicInfo/NameR");
        Assert.False(popup.gameObject.activeSelf);
        Assert.False(World.Item.Selected);
        // 150 is the empty background height, the same start as in the layout test.
        Assert.Equal(150, World.Get<UISprite>(popup, "right/BgR").height);
        Assert.Equal(new[] { "line" }, Names(popup.transform.Find("right/BaseProp/BasePropR")));
        Assert.Equal(new[] { "jewel" }, Names(popup.transform.Find("right/Inlay/MPRLine1/jewelGrid")));
        // Children added under a star while open are removed on close.
        Assert.Equal(0, popup.transform.Find("right/BasicInfo/starsR/star1").childCount);

        popup = World.Open(card);
        Assert.Equal(first, Screen(popup));
        Assert.Equal(height, World.Get<UISprite>(popup, "right/BgR").height);
    }

    static string[] Names(Transform t)
    {
        List<string> names = new List<string>();
        for (int i = 0; i < t.childCount; i++)
            names.Add(t.GetChild(i).gameObject.name);
        return names.ToArray();
    }

    /// <summary>
    /// Lists each active widget's name, text or sprite, and position in hierarchy order, so equal
    /// strings mean the same screen. Every widget that is not a label must be a UISprite, or the
    /// cast throws.
    /// </summary>
    static string Screen(Component popup)
    {
        string screen = string.Empty;
        foreach (UIWidget w in popup.transform.GetComponentsInChildren<UIWidget>(false))
            screen += w.gameObject.name + ":" + (w is UILabel ? ((UILabel)w).text : ((UISprite)w).spriteName) + "@" + w.transform.localPosition + "\n";
        return screen;
    }
}
