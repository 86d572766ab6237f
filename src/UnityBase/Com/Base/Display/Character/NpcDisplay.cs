/*
 * Adds nothing to BaseDisplay; it only gives NPC displays their own type.
 */
using UnityBase.Com.Base.Display;
namespace UnityBase.Com.Base.Display.Character
{
	public class NpcDisplay : BaseDisplay
	{
	}
}
