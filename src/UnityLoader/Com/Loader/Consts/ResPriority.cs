/*
 * Priority levels as ascending integer constants, LOW lowest and SYSTEM highest.
 */
namespace UnityLoader.Com.Loader.Consts
{
	public class ResPriority
	{
		public const int LOW = 1000;
		public const int MIDDLE = 2000;
		public const int MIDDLE_HIGH = 3000;
		public const int HIGH = 4000;
		public const int SYSTEM = 5000;			
	}
}
