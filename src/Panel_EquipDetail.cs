/*
 * Shows a detail popup for one inventory item on the right side. When the equipment slot for that
 * item's type holds another card, it also shows that card on the left side for comparison. Init
 * stores the item and direction, then SetPosition fills each side in a fixed order: basic info,
 * base stats, inlay, baptize and description. Each section is placed at a running offset, and
 * CalBGHeight grows that side's background by the section's measured height and moves the offset
 * to the new bottom, so the call order sets the stacking. Close destroys every tracked clone and
 * restores heights and positions, and any left-click off the four action buttons triggers it.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class Panel_EquipDetail : IPanel
{
    /// <summary>
    /// The item being shown; its card fills the right side and is the target of every button
    /// action.
    /// </summary>
    ListItem_ItemNew myItem;

    /// <summary>
    /// Looked up by widget name in OnAwake; most keys are a base name plus the side suffix "L" or
    /// "R".
    /// </summary>
    Dictionary<string, UILabel> mLabels;
    Dictionary<string, UISprite> mSprites;

    UIRoot uiroot;
    /// <summary>
    /// Left panel position at awake; Close puts it back because SetPosition may lift the left
    /// panel.
    /// </summary>
    Vector3 mLeftOriginPos = new Vector3();
    UIGrid mBtns;
    GameObject leftPanel, rightPanel;
    /// <summary>
    /// Only its y sign is tested here, and the whole vector is passed to GetScrConstraintOffset.
    /// </summary>
    Vector2 mDir = new Vector2();

    /// <summary>
    /// Background heights read before any section grows them, so Close can undo the growth.
    /// </summary>
    int originHeightR, originHeightL;

    /// <summary>
    /// Extra stat rows cloned by SetProp; every call here passes leftMode false, so the clones land
    /// in mRightProp.
    /// </summary>
    List<GameObject> mLeftProp = new List<GameObject>();
    List<GameObject> mRightProp = new List<GameObject>();
    bool showBtns;
    /// <summary>
    /// Stays -1 unless the left comparison is shown; OnEquipBtnClick refuses to equip while it is
    /// 0.
    /// </summary>
    int mCompareRes = -1;	//0:已装备较强，1：一样强，2：已装备较弱
    /// <summary>
    /// When true, the inlay section is shown without checking the player's inlay unlock.
    /// </summary>
    bool isOthers;

    /// <summary>
    /// Running y offset of each side's bottom edge, negative background height; the next section is
    /// placed here.
    /// </summary>
    Vector3 mCurLeftPos = new Vector3();
    Vector3 mCurRightPos = new Vector3();

    /// <summary>
    /// Cloned gem icons, destroyed and cleared in Close.
    /// </summary>
    List<GameObject> jewelGoListL = new List<GameObject>();
    List<GameObject> jewelGoListR = new List<GameObject>();

    /// <summary>
    /// Cloned baptize icons, destroyed and cleared in Close.
    /// </summary>
    List<GameObject> baptizeGoListL = new List<GameObject>();
    List<GameObject> baptizeGoListR = new List<GameObject>();

    /// <summary>
    /// Effects spawned on coloured stars by SetStar, destroyed in Close.
    /// </summary>
    List<GameObject> tierStarEffects = new List<GameObject>();
    List<GameObject> lowerStarEffects = new List<GameObject>();

    /// <summary>
    /// The fields must be set before SetPosition runs, because it reads myItem, mDir and isOthers.
    /// </summary>
    public void Init(ListItem_ItemNew item, Vector2 dir, bool showBtns = true, bool isOthers = false)
    {

        SOUND.PlaySound(SOUND_PATH.BtnClick6);

        this.showBtns = showBtns;
        this.isOthers = isOthers;
        this.myItem = item;
        this.mDir = dir;

        // The sections are measured by their shown widgets, so the popup is shown before it is laid out.
        SetVisible(true);
        SetPosition();

        // Hides the whole button row when showBtns is false, after SetPosition has already set
        // each button's state.
        base.transform.Find("right/btns").gameObject.SetActive(this.showBtns);
    }

    /// <summary>
    /// A null card gets the plain "white" sprite; otherwise the edge comes from the card through
    /// PLAYER.UpdateItemEdge.
    /// </summary>
    void UpdateBg(Share.CardInfo info, UISprite sprite)
    {
        if (info == null)
        {
            sprite.spriteName = "white";
            return;
        }
        PLAYER.UpdateItemEdge(sprite, info);
    }

    /// <summary>
    /// The first child of jewelGrid is a template: it is activated so clones start active, cloned
    /// once per list entry, then hidden again so only the clones show.
    /// </summary>
    void MountPropJewel(List<Share.CardInfo> jewelList, Transform parent,List<GameObject> goList)
    {
        //添加宝石
        Transform jewelItem = parent.Find("jewelGrid").transform.GetChild(0);
        jewelItem.gameObject.SetActive(true);

        for (int i = 0; i < jewelList.Count; i++)
        {
            GameObject go = Instantiate(jewelItem.gameObject);
            go.SetActive(true);
            go.transform.parent = parent.Find("jewelGrid");
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            goList.Add(go);


            // A null entry still keeps its blank clone, holding its slot in the grid, but gets no
            // icon or effect.
            if (jewelList[i] == null)
                continue;

            UISprite sprite = go.transform.GetComponent<UISprite>();
            if (sprite != null)
            {
                // The sprite name is built from the gem's ID between the "materail_" prefix and
                // the "_s" suffix.
                UI.UpdateItemIconSprite(sprite, jewelList[i].AtlasName, "materail_" + jewelList[i].ID + "_s");
                GameObject effect = OBJ.CreateObject("Effect/UI/effect/UI_effect/baoshi_loop_tip", sprite.transform);
                effect.transform.localPosition = new Vector3(12.3f, -14.7f, 0f);
            }

        }

        jewelItem.gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses the same template pattern as MountPropJewel; an empty list still yields one default
    /// clone, so the row never shows empty.
    /// </summary>
    void BaptizeProp(List<Message.Server.Game.Protocol.ZC.PKS_ZC_BAPTIZE_NatureGrade> baptizeList,Transform parent, List<GameObject> goList)
    {
        Transform baptizeItem = parent.Find("baptizeGrid").transform.GetChild(0);
        baptizeItem.gameObject.SetActive(true);

        if (baptizeList.Count == 0)
        {
            GameObject go = Instantiate(baptizeItem.gameObject);
            go.SetActive(true);
            go.transform.parent = parent.Find("baptizeGrid");
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            goList.Add(go);

        }
        else
        {
            for (int i = 0; i < baptizeList.Count; i++)
            {
                GameObject go = Instantiate(baptizeItem.gameObject);
                go.SetActive(true);
                go.transform.parent = parent.Find("baptizeGrid");
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                goList.Add(go);

                UISprite sprite = go.transform.GetComponent<UISprite>();
                Transform parti = go.transform.Find("Particle");

                if (sprite != null)
                {
                    // Only an entry with fullNatureCount of exactly 3 gets "sun1" with its
                    // particle on; a count of 2, for example, gets "sun0" with the particle off.
                    if (baptizeList[i].fullNatureCount == 3)
                    {
                        sprite.spriteName = "sun1";
                        parti.gameObject.SetActive(true);
                    }
                    else
                    {
                        sprite.spriteName = "sun0";
                        parti.gameObject.SetActive(false);
                    }
                }
            }
        }
        baptizeItem.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the header for one side; the suffix picks which side's named labels and sprites are
    /// written.
    /// </summary>
    void SetBasicInfo(bool isLeft, Share.CardInfo info, bool recommend = false)
    {
        string side = "L";
        if (!isLeft)
            side = "R";

        //基础信息
        string refine = (info.RefineLevel <= 0) ? string.Empty : " +" + info.RefineLevel;
        mLabels["Name" + side].text = info.Name + refine;
        mLabels["Score" + side].text = TEXT.LABEL("Score") + info.PowerScore;
        mLabels["Level"+side].text = "Lv" + info.levelLimit.ToString();
        // The level text turns pale red when the card needs a higher level than the current actor
        // has.
        mLabels["Level" + side].color = (info.levelLimit <= PLAYER.CurrentActorInfo.level) ? Color.white : COLOR.PaleRedColor;
        mLabels["Detail" + side].text = info.ItemDescription;
        UI.UpdateItemIconSprite(mSprites["Icon" + side], info.AtlasName, info.IconName);

        // Item types 10 to 12 get a smaller 76 by 78 icon; SetPosition also hides the Equip button
        // for these types.
        if (info.ItemType == 10 || info.ItemType == 11 || info.ItemType == 12)
        {
            mSprites["Icon" + side].SetDimensions(76, 78);
        }
        else
        {
            mSprites["Icon" + side].SetDimensions(92, 92);
        }

        UpdateBg(info, mSprites["IconBg" + side]);
        NameColor(mSprites["tiptitle" + side], info);

        StarColor(isLeft,info);
    }

    /// <summary>
    /// The "BaseProp" label is the template row; its parent is measured by CalBGHeight only after
    /// all rows are written, so the background covers every row.
    /// </summary>
    void SetBasicProp(bool isLeft, Share.CardInfo info)
    {
        string side = "L";
        if (!isLeft)
            side = "R";

        Transform propT = mLabels["BaseProp" + side].transform;
        Transform propTParent = propT.parent;
        SetProp(info.BaseProp, propT, false, info.StarRatio, propTParent);
        CalBGHeight(isLeft, propTParent);
    }

    /// <summary>
    /// The section is moved to the running offset before the unlock test, so even a hidden section
    /// has its place set.
    /// </summary>
    void SetInlayInfo(bool isLeft, Share.CardInfo info)
    {
        string side = "L";

        bool active = false;
        if (isOthers)//看他人  
        {
            active = true;
        }
        else
        {
            active = PLAYER.CheckInlayUnlock();
        }
        Transform inlayParent = null;

        if (isLeft)
        {
            side = "L";
            inlayParent = leftPanel.transform.FindChild("Inlay");
            inlayParent.localPosition = mCurLeftPos;

        }
        else
        {
            side = "R";
            inlayParent = rightPanel.transform.FindChild("Inlay");
            inlayParent.localPosition = mCurRightPos;
        }

        // Returning here skips CalBGHeight, so a hidden inlay adds no height and the next section
        // starts at the same offset.
        if (!active)
        {
            inlayParent.gameObject.SetActive(false);
            return;
        }
        else
        {
            inlayParent.gameObject.SetActive(true);
        }


        Transform prop = mLabels["MountProp" + side].transform;
        Transform propParent = prop.parent;

        SetProp(info.MountProp, prop, false, 0, propParent);

        // The gem row is built only when there are regular gems; VIP gems are appended into the
        // same grid, and Reposition then lays out all the clones.
        if (info.jewelList.Count > 0)
        {
            if (isLeft)
            {
                MountPropJewel(info.jewelList, mSprites["MPLLine1"].transform, jewelGoListR);
                MountPropJewel(info.jewelVIPList, mSprites["MPLLine1"].transform, jewelGoListR);
                mSprites["MPLLine1"].transform.Find("jewelGrid").GetComponent<UIGrid>().Reposition();
                if (info.MountProp.Count > 1)
                {
                    // Puts the gem row 30 units below its fixed position for each extra stat line
                    // so it sits under the last one, the same on every opening.
                    mSprites["MPLLine1"].transform.localPosition = new Vector3(33f, -60f - (info.MountProp.Count - 1) * 30, 0f);
                }
                else
                {
                    mSprites["MPLLine1"].transform.localPosition = new Vector3(33f, -60f, 0f);
                }
            }
            else
            {
                MountPropJewel(info.jewelList, mSprites["MPRLine1"].transform, jewelGoListR);
                MountPropJewel(info.jewelVIPList, mSprites["MPRLine1"].transform, jewelGoListR);
                mSprites["MPRLine1"].transform.Find("jewelGrid").GetComponent<UIGrid>().Reposition();
                if (info.MountProp.Count > 1)
                {
                    mSprites["MPRLine1"].transform.localPosition = new Vector3(33f, -60f - (info.MountProp.Count - 1) * 30, 0f);
                }
                else
                {
                    mSprites["MPRLine1"].transform.localPosition = new Vector3(33f, -60f, 0f);
                }
            }
        }
        CalBGHeight(isLeft, inlayParent);
    }

    /// <summary>
    /// Laid out like SetInlayInfo, but gated only by the baptize unlock, even when viewing another
    /// player's item.
    /// </summary>
    void SetBaptize(bool isLeft, Share.CardInfo info)
    {
        string side = "L";

        bool active = PLAYER.CheckBaptizeUnlock();
        Transform baptizeParent = null;

        if (isLeft)
        {
            side = "L";
            baptizeParent = leftPanel.transform.FindChild("Baptize");
            baptizeParent.localPosition = mCurLeftPos;
        }
        else
        {
            side = "R";
            baptizeParent = rightPanel.transform.FindChild("Baptize");
            baptizeParent.localPosition = mCurRightPos;
        }

        if (active == true)
        {
            baptizeParent.gameObject.SetActive(true);

            Transform prop = mLabels["BaptizeProp" + side].transform;
            Transform propParent = prop.parent;

            // The list's icons are built and the grid is repositioned before CalBGHeight measures
            // the section.
            if (info.baptizeList.Count >= 0)
            {
                if (isLeft)
                {
                    BaptizeProp(info.baptizeList, mSprites["BPLLine1"].transform, baptizeGoListL);
                    mSprites["BPLLine1"].transform.Find("baptizeGrid").GetComponent<UIGrid>().Reposition();
                }
                else
                {
                    BaptizeProp(info.baptizeList, mSprites["BPRLine1"].transform, baptizeGoListR);
                    mSprites["BPRLine1"].transform.Find("baptizeGrid").GetComponent<UIGrid>().Reposition();
                }
            }
            CalBGHeight(isLeft, baptizeParent);
        }
        else
        {
            baptizeParent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called last for each side: it leaves a 5-unit gap above the description, then adds 30 units
    /// of padding below it after measuring.
    /// </summary>
    void SetDetail(bool isLeft, Share.CardInfo info)
    {
        string side = "L";
        if (!isLeft)
            side = "R";

        if (isLeft)
        {
            mCurLeftPos -= new Vector3(0f,5f,0f);
            mLabels["Detail" + side].transform.parent.localPosition = mCurLeftPos;
        }
        else
        {
            mCurRightPos -= new Vector3(0f, 5f, 0f);
            mLabels["Detail" + side].transform.parent.localPosition = mCurRightPos;
        }

        mLabels["Detail" + side].text = info.ItemDescription;
        CalBGHeight(isLeft, mLabels["Detail" + side].transform.parent);

        if (isLeft)
            mSprites["BgL"].height += 30;
        else
            mSprites["BgR"].height += 30;
    }

    /// <summary>
    /// Builds the whole popup; each side's sections must run in this order because each reads the
    /// offset left by the one before it.
    /// </summary>
    void SetPosition()
    {
        List<ulong> recommendList = PLAYER.GetRecommendList();
        bool recommend = recommendList.Contains(myItem.CardInfo.uid);

        //set position
        Vector3 startPos = transform.localPosition;
        uiroot = NGUITools.FindInParents<UIRoot>(gameObject);
        // The z of -200 is set before any layout, and only x and y change later.
        startPos.z = -200;
        // Reset so a comparison from an earlier opening cannot block equipping this item.
        mCompareRes = -1;
        transform.localPosition = startPos;

        // Recorded before any Set call grows the backgrounds.
        originHeightR = mSprites["BgR"].height;
        originHeightL = mSprites["BgL"].height;


        SetBasicInfo(false, myItem.mCardInfo, recommend);
        //right first
        SetBasicProp(false, myItem.mCardInfo);

        SetInlayInfo(false, myItem.mCardInfo);

        SetBaptize(false, myItem.mCardInfo);

        SetDetail(false, myItem.mCardInfo);

        //set buttons
        if (myItem.mCardInfo.IsEquipped)
        {
            //强化仅装备可用
            if (myItem.mCardInfo.Type == (int)MainType.Equip ||myItem.mCardInfo.ItemType <=9)
            {
                mSprites["Reinforce"].transform.gameObject.SetActive(true);

                mSprites["Sell"].transform.gameObject.SetActive(false);

                mSprites["Recommend"].enabled = true;
                mLabels["Recommend"].text = TEXT.LABEL("HaveEquip");
                mLabels["Recommend"].enabled = true;

                mSprites["Decompose"].gameObject.SetActive(false);
                UIEventListener.Get(mSprites["Reinforce"].gameObject).onClick = OnEquipRefine;
            }
            
            // The Equip button's text is set for both cases; for an equipped item, OnEquipBtnClick
            // unequips it.
            mLabels["Equip"].text = TEXT.LABEL("PackBtn4");
        }
        else
        {
            mSprites["Reinforce"].transform.gameObject.SetActive(false);
            mSprites["Sell"].transform.gameObject.SetActive(true);
            mLabels["Equip"].text = TEXT.LABEL("PackBtn1");
            // The recommend tag shows only when the card's uid is in the player's recommend list.
            mSprites["Recommend"].enabled = recommend;
            mLabels["Recommend"].text = TEXT.LABEL("RecommandValue");
            mLabels["Recommend"].enabled = recommend;

            // Both flags must be true for the Decompose button to show.
            if (myItem.mCardInfo.CanDecompose && myItem.mCardInfo.ShowDecombineBtn)
            {
                //1装备允许分解
                mSprites["Decompose"].gameObject.SetActive(true);
                UIEventListener.Get(mSprites["Decompose"].gameObject).onClick = OnDecomposeBtnClick;
            }
            else
            {
                mSprites["Decompose"].gameObject.SetActive(false);
            }
        }


        if (myItem.mCardInfo.ItemType == 10 || myItem.mCardInfo.ItemType == 11 || myItem.mCardInfo.ItemType == 12)
        {
            mSprites["Equip"].transform.gameObject.SetActive(false);
        }
        else
        {
            mSprites["Equip"].transform.gameObject.SetActive(true);
            UIEventListener.Get(mSprites["Equip"].gameObject).onClick = OnEquipBtnClick;
        }

        

        // The slot is looked up by the shown item's ItemType; a slot uid of 0 or 10 counts as no
        // comparison card.
        ulong uid = PLAYER.equipSlots[myItem.mCardInfo.ItemType];
        if (uid != 0 && uid != 10 && myItem.mCardInfo.IsEquipped == false)//当前装备栏有装备   
        {
            leftPanel.SetActive(true);

            Share.CardInfo cardInfo = PLAYER.GetCardByUID(PLAYER.equipSlots[myItem.mCardInfo.ItemType]);
            SetBasicInfo(true, cardInfo);
            //calculate compare state

            if (cardInfo.EquipScore > myItem.mCardInfo.EquipScore)
            {
                mCompareRes = 0;
            }
            else if (cardInfo.EquipScore == myItem.mCardInfo.EquipScore)
            {
                mCompareRes = 1;
            }
            else
            {
                mCompareRes = 2;
            }

            SetBasicProp(true, cardInfo);

            SetInlayInfo(true, cardInfo);

            SetBaptize(true, cardInfo);

            SetDetail(true, cardInfo);


            // When mDir.y is negative and the left background is taller, the left panel is raised
            // by the difference; for example, BgL 400 and BgR 300 lift it by 100.
            float leftHei = mSprites["BgL"].height - mSprites["BgR"].height;
            if (mDir.y < 0 && leftHei > 0)
            {
                Vector3 addPos = new Vector3(0f, leftHei, 0f);
                leftPanel.transform.localPosition += addPos;
            }
        }
        else
        {
            leftPanel.SetActive(false);
        }


        // The offset uses the right background's size and half of the root's manualHeight, and is
        // added to the panel's position.
        Vector2 rightHei = new Vector2(mSprites["BgR"].width, mSprites["BgR"].height);
        Vector3 rPos = GetScrConstraintOffset(mDir, uiroot.manualHeight * .5f, transform, rightHei);

        transform.localPosition += rPos;



        // Lays out the button grid after each button's active state has been set above.
        mBtns.Reposition();
    }

    /// <summary>
    /// The template's first row takes the first entry; each later entry is a clone placed index
    /// times the label height lower. For example, with height 30 the third row sits 60 below the
    /// template.
    /// </summary>
    void SetProp(Dictionary<int, Share.PropInfo> propDic, Transform parent, bool leftMode, int starLevel, Transform fatherParent)
    {
        string star = string.Empty;

        // A starLevel of 5 appends " + 5%" to every row.
        if (starLevel > 0)
        {
            star = " + " + starLevel + "%";
        }

        if (propDic.Count > 0)
        {
            parent.gameObject.SetActive(true);
            int index = 0;
            foreach (KeyValuePair<int, Share.PropInfo> pair in propDic)
            {
                Transform propTemplate = parent.GetChild(0);
                if (index == 0)
                {
                    propTemplate.GetComponent<UILabel>().text = pair.Value.CName + " : " + pair.Value.Num + star;
                }
                else
                {
                    GameObject propItem = GameObject.Instantiate(propTemplate.gameObject);
                    propItem.transform.parent = parent;
                    propItem.transform.localScale = Vector3.one;
                    propItem.transform.localPosition = propTemplate.localPosition - Vector3.up * index * propTemplate.GetComponent<UILabel>().height;
                    propItem.GetComponent<UILabel>().text = pair.Value.CName + " : " + pair.Value.Num + star;
                    if (leftMode)
                    {
                        mLeftProp.Add(propItem);
                    }
                    else
                    {
                        mRightProp.Add(propItem);
                    }
                }
                index++;
            }
        }
        else
        {
            // With no entries, the template row keeps its place and shows the "nothing" text, if
            // the template exists.
            if(parent.childCount >0)
            parent.GetChild(0).GetComponent<UILabel>().text = TEXT.LABEL("nothing");
        }
    }

    /// <summary>
    /// Measures the widgets under parent and adds the rounded-up height to that side's background,
    /// so a bound of 87.4 adds 88. It then puts the running offset at the new bottom edge, at x
    /// -379 on the left and x 0 on the right.
    /// </summary>
    void CalBGHeight(bool isLeft, Transform parent)
    {
        Bounds boundP= NGUIMath.CalculateRelativeWidgetBounds(parent);

        if (isLeft)
        {
            mSprites["BgL"].height += Mathf.CeilToInt(boundP.size.y);
            mCurLeftPos = new Vector3(-379f, -mSprites["BgL"].height, 0f);
        }
        else
        {
            mSprites["BgR"].height += Mathf.CeilToInt(boundP.size.y);
            mCurRightPos = new Vector3(0f, -mSprites["BgR"].height, 0f);
        }
    }

    /// <summary>
    /// The title sprite is chosen from the card's quality.
    /// </summary>
    void NameColor(UISprite tiptitle, Share.CardInfo info)
    {
        string spritename = COLOR_CARD.GetQualityTipTitle(info.Quality);
        tiptitle.spriteName = spritename;
    }

    /// <summary>
    /// Finds each side's star row by a fixed path under this panel.
    /// </summary>
    void StarColor(bool left,Share.CardInfo info)
    {
        if (left)
        {
            SetStar(transform.Find("left/BasicInfo/starsL"), info.Star);
        }
        else
        {
            
            SetStar(transform.Find("right/BasicInfo/starsR"), info.Star);
        }
     }

    /// <summary>
    /// Assumes tran has at least starCnt % 8 children, since the first loop indexes them directly.
    /// </summary>
    void SetStar(Transform tran, int starCnt)
    {
        int i = 0;
        // Every 8 stars move up one colour tier. Example: starCnt 19 gives tier = 2 and
        // tierStars = 3, so the first 3 stars use tier 2 and the remaining stars use tier 1.
        int tier = starCnt /8;
        int tierStars = starCnt % 8;
        string tierColor = GetStarColor(tier);
        // For tier = 0 this asks for tier -1, which falls to the default in GetStarColor.
        string lowerColor = GetStarColor(tier-1);
        // Worked case: starCnt 8 gives tier 1 and tierStars 0, so this loop is skipped and every
        // star uses tier 0's white with no effects.
        for (; i < tierStars; i++)

        {


            tran.GetChild(i).GetComponent<UISprite>().spriteName = tierColor;
            // White and black stars get no effect; each effect is tracked so Close can destroy it.
            if (tierColor != "star_black" && tierColor != "star_white")
            {
                GameObject effect = OBJ.CreateObject("Effect/UI/effect/UI_effect/baoshi_loop_tip", tran.GetChild(i));
                tierStarEffects.Add(effect);
            }
        }

        // Continues from where the first loop stopped and fills every remaining child with the
        // lower colour.
        for (; i <tran.childCount; i++)
      
        {
            tran.GetChild(i).GetComponent<UISprite>().spriteName = lowerColor;

            if (lowerColor != "star_black" && lowerColor != "star_white")
            {
                GameObject effect = OBJ.CreateObject("Effect/UI/effect/UI_effect/baoshi_loop_tip", tran.GetChild(i));
                lowerStarEffects.Add(effect);
            }
        }
    }
    /// <summary>
    /// Maps tiers 0 to 7 to star sprite names; any other value, including -1, keeps "star_black".
    /// </summary>
    string GetStarColor(int level)
    {
      string result ="star_black" ;
        switch (level)
        {
            case 0:
                result = "star_white";
                break;
            case 1:
                result = "star_green";
                break;
            case 2:
                result = "star_blue";
                break;
            case 3:
                result = "star_purple";
                break;
            case 4:
                result = "star_orange";
                break;
            case 5:
                result = "star_gold";
                break;
            case 6:
                result = "star_pink";
                break;
            case 7:
                result = "star_red";
                break;
        }
        return result;
    }
    /// <summary>
    /// Runs once: it registers the panel, caches named widgets and the left panel's origin. Sell is
    /// bound only here, while the other buttons are bound per item in SetPosition.
    /// </summary>
    protected override void OnAwake()
    {
        UI.AddPanel<Panel_EquipDetail>(this);
        mLabels = UI.GetUIElement<UILabel>(transform);
        mSprites = UI.GetUIElement<UISprite>(transform);
        leftPanel = transform.Find("left").gameObject;
        rightPanel = transform.Find("right").gameObject;
        mLeftOriginPos = leftPanel.transform.localPosition;
        mBtns = transform.Find("right/btns").GetComponent<UIGrid>();

        UIEventListener.Get(mSprites["Sell"].gameObject).onClick = OnSellBtnClick;
    }
    //分解
    void OnDecomposeBtnClick(GameObject go)
    {
        SOUND.PlaySound(SOUND_PATH.BtnClick2);

        // The package panel is moved to y 10000 rather than hidden.
        Panel_PackageNew package = UI.GetPanel<Panel_PackageNew>();
        package.transform.localPosition = new Vector3(0f, 10000f, 0f);

        Panel_ItemOperation itemOperation = UI.GetPanel<Panel_ItemOperation>();
        List<Share.CardInfo> decomposableList = PLAYER.DecomposableList();
        // Opens the item operation panel in decompose mode with the decomposable list and this
        // card.
        itemOperation.Init(Panel_ItemOperation.OptType.Decompose, decomposableList, myItem.mCardInfo);
        itemOperation.SetVisible(true);
        Close();
    }
    void OnEquipRefine(GameObject go)
    {
        // A locked refine only shows a message, and the popup stays open.
        if (!PLAYER.CheckRefineUnlock())
        {
            UI.FloatingBox(TEXT.MESSAGE("Function_Closed"));
            return;
        }

        SOUND.PlaySound(SOUND_PATH.BtnClick2);

        // Opens the equip operation panel on this card's uid, hides this popup and moves the
        // package panel away before Close.
        Panel_EquipOperation equipOperation = UI.GetPanel<Panel_EquipOperation>();
        equipOperation.EnterFromEquipDetail(myItem.mCardInfo.uid);
        equipOperation.SetVisible(true);
        SetVisible(false);
        Panel_PackageNew package = UI.GetPanel<Panel_PackageNew>();
        package.transform.localPosition = new Vector3(0f, 10000f, 0f);
        Close();
    }

    void OnEquipBtnClick(GameObject go)
    {
        if (myItem.mCardInfo.IsEquipped)
        {
            // Unequipping needs a free bag slot; a bag count at or above PackCntMax stops it.
            if (PLAYER.GetPackgeItemCnt() >= PLAYER.PackCntMax)
            {
                UI.FloatingBox(TEXT.MESSAGE("NOTENOUGH_INVENTORY"));
                return;
            }
            SOUND.PlaySound("Sound/system/pickup");
            myItem.mCardInfo.Unequip(OnUnequip);
        }
        else
        {
            // Equipping is refused only when the equipped card scores higher; equal or lower
            // scores proceed.
            if (mCompareRes == 0)
            {
                UI.FloatingBox(TEXT.MESSAGE("ChangeEquip"));
                return;
            }
            myItem.mCardInfo.Equip(OnEquip);
        }
    }
    void OnEquip(Message.Server.Game.Protocol.ZC.PKS_ZC_CARD_EQUIP msg)
    {
        // The wait is released on every result, but the popup closes only on success.
        UI.ReleaseWait();
        switch (msg.result)
        {
            case Message.Server.Game.Protocol.ZC.PKS_ZC_CARD_EQUIP.RESULT.SUCCESS:
                {
                    SOUND.PlaySound("Sound/system/pickup");
                    Close();
                    break;
                }
        }
    }
    void OnUnequip(Message.Server.Game.Protocol.ZC.PKS_ZC_CARD_UNEQUIP msg)
    {
        // Closes only on success; any other result leaves the popup open.
        switch (msg.result)
        {
            case Message.Server.Game.Protocol.ZC.PKS_ZC_CARD_UNEQUIP.RESULT.SUCCESS:
                {
                    Close();
                    break;
                }
        }
    }

    void OnSellBtnClick(GameObject go)
    {
        // When a confirm dialog is shown, the sale happens later in CheckSellMsg instead of here.
        if (CheckNeedConfirm(myItem.mCardInfo))
            return;

        myItem.mCardInfo.Sell(OnSell);
    }


    /// <summary>
    /// Equip-type cards of orange quality or higher get a quality-specific warning. Otherwise, a
    /// strengthened card gets a strengthened warning. At most one dialog is opened, and the return
    /// value tells the caller one was shown.
    /// </summary>
    private bool CheckNeedConfirm(Share.CardInfo info)
    {
        bool res = false;
        if (info.Type == (int)Panel_PackageNew.TabType.Equip && info.Quality >= (int)Share.CardInfo.CARD_TIP_QUALITY.ORANGE)
        {
            string showingMessage = string.Empty;
            switch (info.Quality)
            {
                case (int)Share.CardInfo.CARD_TIP_QUALITY.ORANGE:
                    showingMessage = TEXT.MESSAGE("OrangeEquip");
                    break;
                case (int)Share.CardInfo.CARD_TIP_QUALITY.GOLD:
                    showingMessage = TEXT.MESSAGE("GoldEquip");
                    break;
                case (int)Share.CardInfo.CARD_TIP_QUALITY.PINK:
                    showingMessage = TEXT.MESSAGE("PinkEquip");
                    break;
                case (int)Share.CardInfo.CARD_TIP_QUALITY.RED:
                    showingMessage = TEXT.MESSAGE("RedEquip");
                    break;
            }
            string showingMsg = string.Format(TEXT.MESSAGE("ContainHighEquip"), showingMessage);
            UI.MessageBox_YesNo(showingMsg, CheckSellMsg);
            res = true;
        }
        if (!res && info.IsStrengthened == true)
        {
            string showingMsg = string.Format(TEXT.MESSAGE("ContainHighEquip"), TEXT.MESSAGE("StrengthenedEquip"));
            UI.MessageBox_YesNo(showingMsg, CheckSellMsg);
            res = true;
        }
        return res;
    }

    /// <summary>
    /// Sells only if the player answers yes; a no leaves the item and the popup as they were.
    /// </summary>
    void CheckSellMsg(bool isYes)
    {
        if (isYes)
        {
            myItem.mCardInfo.Sell(OnSell);
        }
    }

    /// <summary>
    /// Closes only when the first removed uid is this card's.
    /// </summary>
    void OnSell(Message.Server.Game.Protocol.ZC.PKS_ZC_CARD_REMOVE msg)
    {
        if (msg.card_uid_list[0] == myItem.mCardInfo.uid)
        {
            Close();
        }
    }

    /// <summary>
    /// Removes cloned rows under the six stat containers of both sides, keeping each first child as
    /// the template.
    /// </summary>
    void Clear()
    {
        Clear(mSprites["BasePropR"].transform);
        Clear(mSprites["MountPropR"].transform);
        Clear(mSprites["RecastPropR"].transform);

        Clear(mSprites["BasePropL"].transform);
        Clear(mSprites["MountPropL"].transform);
        Clear(mSprites["RecastPropL"].transform);
    }
    /// <summary>
    /// DestroyImmediate makes childCount drop on each pass; a deferred Destroy would leave the
    /// count unchanged inside the loop.
    /// </summary>
    void Clear(Transform root)
    {
        while (root.childCount > 1)
        {
            DestroyImmediate(root.GetChild(1).gameObject);
        }
    }

    /// <summary>
    /// Undoes all layout work so the next Init starts from the awake state: it clears the offsets,
    /// restores the heights and the left origin, then destroys every tracked clone.
    /// </summary>
    void Close()
    {
        myItem.Unselect();
        mCurRightPos = Vector3.zero;
        mCurLeftPos = Vector3.zero;
        mSprites["BgR"].height = originHeightR;
        mSprites["BgL"].height = originHeightL;


        leftPanel.transform.localPosition = mLeftOriginPos;
        foreach (GameObject go in mLeftProp)
        {
            Destroy(go);
        }
        foreach (GameObject go in mRightProp)
        {
            Destroy(go);
        }
        foreach (GameObject go in jewelGoListL)
        {
            Destroy(go);
        }
        foreach (GameObject go in jewelGoListR)
        {
            Destroy(go);
        }
        foreach (GameObject go in baptizeGoListL)
        {
            Destroy(go);
        }
        foreach (GameObject go in baptizeGoListR)
        {
            Destroy(go);
        }
        foreach (GameObject go in tierStarEffects)
        {
            Destroy(go);
        }
        foreach (GameObject go in lowerStarEffects)
        {
            Destroy(go);
        }
        // The lists are emptied after the destroys so a later Close does not touch already
        // destroyed objects.
        mLeftProp.Clear();
        mRightProp.Clear();
        jewelGoListL.Clear();
        jewelGoListR.Clear();
        baptizeGoListL.Clear();
        baptizeGoListR.Clear();
        tierStarEffects.Clear();
        lowerStarEffects.Clear();
        SetVisible(false);
    }

    /// <summary>
    /// Closes on any left mouse press while the pointer is not over Equip, Sell, Reinforce or
    /// Decompose.
    /// </summary>
    void Update()
    {
        if ((UICamera.hoveredObject != mSprites["Equip"].gameObject)
            && (UICamera.hoveredObject != mSprites["Sell"].gameObject)
            && (UICamera.hoveredObject != mSprites["Reinforce"].gameObject)
            && (UICamera.hoveredObject != mSprites["Decompose"].gameObject)
            && (Input.GetMouseButtonDown(0)))
        {
            Close();
        }
    }
}
