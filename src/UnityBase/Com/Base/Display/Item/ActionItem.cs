/*
 * Holds one queued animation request: its clip, remaining plays, optional facing and a callback,
 * which PlayEnd calls with whether the action ended normally.
 */
using UnityEngine;

namespace UnityBase.Com.Base.Display.Item
{
    public class ActionItem
    {
        public string action;
        public int times;
        public PlayEndCallback playEndCallback;
        public bool isChangeDir;
        public Vector3 actionDir;
        public void PlayEnd(BaseDisplay display, bool isNormal)
        {
            if(playEndCallback != null) playEndCallback(display, isNormal);
        }
    }
}
