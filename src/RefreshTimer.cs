using System;

// The clock of the game server, synced from its replies.
public class RefreshTimer : Singleton<RefreshTimer> {
    TimeSpan mOffset = TimeSpan.Zero;

    public void Sync(DateTime serverTime) {
        mOffset = serverTime - DateTime.Now;
    }

    public DateTime GetSyncTime() {
        return DateTime.Now + mOffset;
    }
}
