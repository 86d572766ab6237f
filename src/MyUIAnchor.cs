/*
 * Pins the object by mapping side to a viewport point, converting that to world space with the UI
 * camera and then into the parent's local space, keeping the current z.
 */
using UnityEngine;

/// <summary>
/// 把所在物体放到屏幕的一条边、一个角或中心（按 UI 摄像机的视口）。
/// repositionNow 置位或 runOnlyOnce 为 false 时在 Update 中定位；runOnlyOnce 时定位一次后停用自身
/// </summary>
public class MyUIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    public Camera uiCamera;
    public Side side = Side.Center;
    public bool runOnlyOnce = true;
    public bool repositionNow = true;

    void Start()
    {
        if (uiCamera == null)
        {
            uiCamera = UICamera.currentCamera;
        }
        Update();
    }

    void Update()
    {
        // With runOnlyOnce off, this check never stops it, so the object is re-anchored every
        // frame; with it on, a pass runs only while repositionNow is set.
        if (!repositionNow && runOnlyOnce)
        {
            return;
        }
        Camera camera = uiCamera != null ? uiCamera : UICamera.currentCamera;
        if (camera == null)
        {
            return;
        }
        // Left-hand sides give x 0, right-hand sides 1, and the rest 0.5, with y found likewise
        // from bottom to top: TopRight is (1, 1) and Left is (0, 0.5).
        float x = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0f
            : side == Side.BottomRight || side == Side.Right || side == Side.TopRight ? 1f : 0.5f;
        float y = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? 0f
            : side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? 1f : 0.5f;
        Vector3 world = camera.ViewportToWorldPoint(new Vector3(x, y, 0f));
        Vector3 local = transform.parent != null ? transform.parent.InverseTransformPoint(world) : world;
        transform.localPosition = new Vector3(local.x, local.y, transform.localPosition.z);
        repositionNow = false;
        if (runOnlyOnce)
        {
            enabled = false;
        }
    }
}
