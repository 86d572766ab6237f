/*
 * Holds one queued turn: its target direction, speed and callback, which TurnEnd calls with the
 * display only, if it is set.
 */
using UnityEngine;

namespace UnityBase.Com.Base.Display.Item
{
    public class TurnItem
    {
        public Vector3 dir;
        public float turnSpeed;
        public TurnEndCallback turnEndCallback;
        public void TurnEnd(BaseDisplay display, bool isNormal)
        {
            if(turnEndCallback != null) turnEndCallback(display);
        }
    }
}
