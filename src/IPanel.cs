using UnityEngine;

// The base of every panel: its Awake hands on to OnAwake, and it is shown or hidden as a whole.
public class IPanel : MonoBehaviour
{
    void Awake()
    {
        OnAwake();
    }

    protected virtual void OnAwake()
    {
    }

    public void SetVisible(bool visible)
    {
        gameObject.SetActive(visible);
    }

    /// <summary>
    /// The offset that keeps a panel of the given size on screen. Its top-left is at t.localPosition;
    /// with dir.y below zero it opens upward, so it is raised by its height; then it is moved back
    /// inside -halfHeight..halfHeight.
    /// </summary>
    public Vector3 GetScrConstraintOffset(Vector2 dir, float halfHeight, Transform t, Vector2 size)
    {
        Vector3 offset = Vector3.zero;
        if (dir.y < 0)
        {
            offset.y = size.y;
        }
        float top = t.localPosition.y + offset.y;
        if (top > halfHeight)
        {
            offset.y -= top - halfHeight;
        }
        else if (top - size.y < -halfHeight)
        {
            offset.y += -halfHeight - (top - size.y);
        }
        return offset;
    }
}
