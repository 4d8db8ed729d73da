/*
 * Holds one bag card for the UI, plus a selected flag that Unselect clears.
 */
using UnityEngine;

// An item of the player's bag.
public class ListItem_ItemNew : MonoBehaviour
{
    public Share.CardInfo mCardInfo;
    public bool Selected;

    public Share.CardInfo CardInfo
    {
        get
        {
            return mCardInfo;
        }
    }

    public void Unselect()
    {
        Selected = false;
    }
}
