/*
 * Holds one card's data and its actions on the player's state. Equip, Unequip and Sell each send a
 * request through GAME_REQ, change PLAYER's shared card list or equip slots from the reply, and
 * then hand the reply to the callback.
 */
using System;
using System.Collections.Generic;
using Message.Server.Game.Protocol.ZC;
using NET;

namespace Share
{
    // A card of the player: an equipment item, a gem or another item.
    public class CardInfo
    {
        /// <summary>
        /// Tip qualities start at 4, so qualities below orange have no member.
        /// </summary>
        public enum CARD_TIP_QUALITY
        {
            ORANGE = 4,
            GOLD = 5,
            PINK = 6,
            RED = 7
        }

        public ulong uid;
        public int ID;
        public string Name = string.Empty;
        public int Type;
        /// <summary>
        /// ItemType also indexes PLAYER.equipSlots, so it must stay within 0 to 12.
        /// </summary>
        public int ItemType;
        public int Quality;
        public int Star;
        public int StarRatio;
        public int RefineLevel;
        public int levelLimit;
        public int PowerScore;
        public int EquipScore;
        public bool IsEquipped;
        public bool CanDecompose;
        public bool ShowDecombineBtn;
        public string AtlasName = string.Empty;
        public string IconName = string.Empty;
        public string ItemDescription = string.Empty;
        public Dictionary<int, PropInfo> BaseProp = new Dictionary<int, PropInfo>();
        public Dictionary<int, PropInfo> MountProp = new Dictionary<int, PropInfo>();
        public List<CardInfo> jewelList = new List<CardInfo>();
        public List<CardInfo> jewelVIPList = new List<CardInfo>();
        public List<PKS_ZC_BAPTIZE_NatureGrade> baptizeList = new List<PKS_ZC_BAPTIZE_NatureGrade>();

        public bool IsStrengthened
        {
            get
            {
                return RefineLevel > 0;
            }
        }

        // Wears the card in its slot; the card worn there before goes back to the bag.
        public void Equip(Action<PKS_ZC_CARD_EQUIP> callback)
        {
            PKS_ZC_CARD_EQUIP msg = GAME_REQ.Request_CardEquip(uid);
            if (msg.result == PKS_ZC_CARD_EQUIP.RESULT.SUCCESS)
            {
                // The old card is found by the uid in this card's slot; an empty slot holds 0,
                // which finds no card unless one has uid 0.
                CardInfo worn = PLAYER.GetCardByUID(PLAYER.equipSlots[ItemType]);
                if (worn != null)
                {
                    worn.IsEquipped = false;
                }
                PLAYER.equipSlots[ItemType] = uid;
                IsEquipped = true;
            }
            // The callback runs on failure too, with slots and flags left unchanged.
            callback(msg);
        }

        public void Unequip(Action<PKS_ZC_CARD_UNEQUIP> callback)
        {
            PKS_ZC_CARD_UNEQUIP msg = GAME_REQ.Request_CardUnequip(uid);
            if (msg.result == PKS_ZC_CARD_UNEQUIP.RESULT.SUCCESS)
            {
                PLAYER.equipSlots[ItemType] = 0;
                IsEquipped = false;
            }
            callback(msg);
        }

        public void Sell(Action<PKS_ZC_CARD_REMOVE> callback)
        {
            PKS_ZC_CARD_REMOVE msg = GAME_REQ.Request_CardSell(uid);
            // Every card whose uid is in the reply is removed, which may be more or fewer than
            // this one.
            PLAYER.Cards.RemoveAll(c => msg.card_uid_list.Contains(c.uid));
            callback(msg);
        }
    }
}
