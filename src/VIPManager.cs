using NET;

// The player's VIP purchases.
public class VIPManager {
    public static VIPManager Inst = new VIPManager();

    public void SendOrderId(string orderId) {
        GAME_REQ.Request_OrderId(orderId);
    }
}
