/*
 * Each value is recomputed on every read. It projects a unit step along the UI camera transform's
 * own x or y axis to the screen and measures that step's length in pixels.
 */
using UnityEngine;

/// <summary>
/// UI 坐标与屏幕像素的换算：relativeSize 为一个 UI 单位在屏幕上占的像素数，
/// currentPixelSize 为屏幕以 UI 单位计的宽高。按 UI 摄像机与其下界面的缩放实时测得，没有 UI 摄像机时为 1:1
/// </summary>
public static class NGUIPixelFix
{
    public static float relativeSize_x
    {
        get { return PixelsPerUnit(Vector3.right); }
    }

    public static float relativeSize_y
    {
        get { return PixelsPerUnit(Vector3.up); }
    }

    public static float currentPixelSize_x
    {
        get { return Screen.width / relativeSize_x; }
    }

    public static float currentPixelSize_y
    {
        get { return Screen.height / relativeSize_y; }
    }

    /// <summary>
    /// 界面挂在 UI 摄像机物体下，量出它的一个本地单位投到屏幕上的长度
    /// </summary>
    private static float PixelsPerUnit(Vector3 axis)
    {
        Camera camera = UICamera.currentCamera;
        if (camera == null)
        {
            return 1f;
        }
        Transform ui = camera.transform;
        Vector3 origin = camera.WorldToScreenPoint(ui.TransformPoint(Vector3.zero));
        Vector3 end = camera.WorldToScreenPoint(ui.TransformPoint(axis));
        float pixels = new Vector2(end.x - origin.x, end.y - origin.y).magnitude;
        // A zero length falls back to 1 so the currentPixelSize division stays finite. Example: 2
        // pixels per unit on a 1280-wide screen gives a width of 640.
        return pixels > 0f ? pixels : 1f;
    }
}
