/*
 * Callbacks for an event on one prop and for combining two props.
 */
namespace Scripts.Com.Game.Module.MainUI
{
    public delegate void PropEvent(PropData propData);
    public delegate void CombinePropEvent(PropData propData1, PropData propData2);
}
