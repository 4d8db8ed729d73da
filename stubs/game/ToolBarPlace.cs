// Stand-in for the platform SDK's ToolBarPlace: where its toolbar shows.
namespace game
{
    public enum ToolBarPlace
    {
        TOP_LEFT = 1,
        TOP_RIGHT,
        MID_LEFT,
        MID_RIGHT,
        BOTTOM_LEFT,
        BOTTOM_RIGHT
    }
}
