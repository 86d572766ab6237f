/*
 * Detects a shake from frame-to-frame changes in accelerometer readings. It sums the two most
 * recent change magnitudes, reports a shake when the sum exceeds 1, and then waits 0.6 seconds
 * before it can report another.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShakeListener
{
    private Vector3 change;
    private Vector3 last = Vector3.zero;
    private int maxCount = 2;
    private float intervalTime = 0.6f;
    private List<float> changes = new List<float>();
    private int ShakeTimes;
    private float maxWeight = 1f;
    private float remainTime;
    private float weight;

    /// <summary>
    /// Keeps at most maxCount values and shifts out the oldest once the list is full. With [0.4,
    /// 0.3] and a new 0.9, the list becomes [0.3, 0.9].
    /// </summary>
    private void Add(float addValue)
    {
        int count = this.changes.Count;
        if (count < this.maxCount)
        {
            this.changes.Add(this.change.magnitude);
        }
        else
        {
            for (int i = 0; i < (count - 1); i++)
            {
                this.changes[i] = this.changes[i + 1];
            }
            this.changes[count - 1] = addValue;
        }
    }

    public bool ListenShake()
    {
        // The first reading only sets the baseline. While acceleration stays exactly zero, every
        // call returns false.
        if (this.last == Vector3.zero)
        {
            this.last = UnityEngine.Input.acceleration;
            return false;
        }
        this.change = UnityEngine.Input.acceleration - this.last;
        this.last = UnityEngine.Input.acceleration;
        this.Add(this.change.magnitude);
        this.weight = this.GetTotalChanges();
        // The cooldown counts down only on calls that report no shake, and it is clamped at 0, so
        // it must reach exactly 0 before the next report. For example, changes of 0.7 and 0.5 sum
        // to 1.2 and trigger a shake.
        if ((this.weight > this.maxWeight) && (this.remainTime == 0f))
        {
            this.ShakeTimes++;
            this.remainTime = this.intervalTime;
            return true;
        }
        this.remainTime -= Time.deltaTime;
        this.remainTime = Mathf.Max(this.remainTime, 0f);
        return false;
    }

    private float GetTotalChanges()
    {
        int count = this.changes.Count;
        float total = 0f;
        for (int i = 0; i < count; i++)
        {
            total += this.changes[i];
        }
        return total;
    }
}
