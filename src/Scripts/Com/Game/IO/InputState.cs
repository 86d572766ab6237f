/*
 * Input phases, from Bengin through movement and clicks to Ended.
 */
namespace Scripts.Com.Game.IO
{
    public enum InputState
    {
        Bengin,
        Moved,
        DoubleClick,
        OnClick,
        Ended,
        Default
    }
}
