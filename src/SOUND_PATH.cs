// The paths of the game's sounds.
public static class SOUND_PATH
{
    public const string BtnClick2 = "Sound/system/button_click_2";
    public const string BtnClick6 = "Sound/system/button_click_6";
}
