/*
 * Uses sibling order, with the first active child's own position as the origin.
 */
using UnityEngine;

/// <summary>
/// 把显示中的子物体按先后顺序排成一行：从第一个子物体所在处起，每个相隔 offset。
/// repositionNow 置位后在下一次 Update 排列
/// </summary>
public class MyUIGrid : MonoBehaviour
{
    public Vector2 offset = new Vector2(100f, 0f);
    public bool repositionNow;

    void Update()
    {
        if (!repositionNow)
        {
            return;
        }
        repositionNow = false;
        Vector3 start = Vector3.zero;
        int index = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            // Example: with offset (100, 0) and three active children, the first at (20, 5), they
            // land at x 20, 120 and 220 with y 5; inactive ones take no slot.
            if (index == 0)
            {
                start = child.localPosition;
            }
            child.localPosition = new Vector3(start.x + offset.x * index, start.y + offset.y * index, child.localPosition.z);
            index++;
        }
    }
}
