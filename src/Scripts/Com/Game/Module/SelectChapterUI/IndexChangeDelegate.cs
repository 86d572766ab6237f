/*
 * Declares the callback that receives an index when it changes.
 */
using Scripts.Com.Game.Module.Target;

namespace Scripts.Com.Game.Module.SelectChapterUI
{
	public delegate void IndexChangeDelegate(int index);
}
