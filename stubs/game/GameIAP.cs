// Stand-in for the platform SDK's billing service: every payment answers unpaid (1) unless a test's own call sets PayAnswer.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace game
{
    public class GameIAP
    {
        public static int PayAnswer = 1;

        static GameIAP mInstance = new GameIAP();
        MonoBehaviour mListener;
        string mMethod;
        string mOrderId = string.Empty;
        int mOrders;

        public static GameIAP getInstance()
        {
            return mInstance;
        }

        public void setListener(MonoBehaviour listener, string method)
        {
            mListener = listener;
            mMethod = method;
        }

        public void payForProduct(Dictionary<string, string> info, string ext)
        {
            Game.Log("payForProduct " + JsonSerializer.Serialize(info));
            mOrderId = "order-" + (++mOrders);
            Game.Answer(mListener, mMethod, PayAnswer, mOrderId);
        }

        public string getOrderId(string ext)
        {
            return mOrderId;
        }

        public void resetPayState()
        {
            Game.Log("resetPayState");
            mOrderId = string.Empty;
        }
    }
}
