// The player's character.
public class ActorInfo
{
    public int uid;
    public string name = string.Empty;
    public int level = 1;
    public int VipLevel;
}
