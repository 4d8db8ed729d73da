// The player's settings kept between runs.
public static class CFG {
    public static string last_logined_id = string.Empty;
}
