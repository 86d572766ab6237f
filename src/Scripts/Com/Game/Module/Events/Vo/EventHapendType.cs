/*
 * Tells whether an event came from a normal click or a prop click.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module.Events.Vo
{
    public enum EventHapendType
    {
        NormalClick, PropClick
    }
}
