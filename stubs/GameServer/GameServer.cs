// Stand-in for the game's server: answers each request of the client at once and logs it.
using System;
using System.Collections.Generic;
using Message.Server.Game.Protocol.ZC;
using UnityEngine;

public static class GameServer
{
    // Every request that reached the server, in order.
    public static List<string> Requests = new List<string>();

    static void Log(string request)
    {
        Requests.Add(request);
        Debug.Log("GameServer " + request);
    }

    public static PKS_ZC_CARD_EQUIP CardEquip(ulong uid)
    {
        Log("CardEquip " + uid);
        return new PKS_ZC_CARD_EQUIP { result = PKS_ZC_CARD_EQUIP.RESULT.SUCCESS };
    }

    public static PKS_ZC_CARD_UNEQUIP CardUnequip(ulong uid)
    {
        Log("CardUnequip " + uid);
        return new PKS_ZC_CARD_UNEQUIP { result = PKS_ZC_CARD_UNEQUIP.RESULT.SUCCESS };
    }

    public static PKS_ZC_CARD_REMOVE CardSell(ulong uid)
    {
        Log("CardSell " + uid);
        return new PKS_ZC_CARD_REMOVE { card_uid_list = new List<ulong> { uid } };
    }

    // The share reward: answers the time it was given.
    public static DateTime FBShare()
    {
        Log("FBShare");
        return DateTime.Now;
    }

    public static void OrderId(string orderId)
    {
        Log("OrderId " + orderId);
    }

    // Login with a login key: answers the server's time.
    public static DateTime Login(string loginKey, string address)
    {
        Log("Login " + loginKey + " " + address);
        return DateTime.Now;
    }

    public static void ConnectToLogin()
    {
        Log("ConnectToLogin");
    }
}
