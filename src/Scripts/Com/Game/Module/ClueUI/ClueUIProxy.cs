/*
 * An empty class; it holds no state and its constructor does nothing.
 */
using UnityEngine;
using UnityLoader.Com.Loader;

namespace Scripts.Com.Game.Module.ClueUI
{
    public class ClueUIProxy
    {
        public ClueUIProxy()
        {
        }
    }
}
