/*
 * Resource type codes as integer constants, each a distinct multiple of 1000 from 1000 to 8000.
 */
namespace UnityLoader.Com.Loader.Consts
{
	public class ResType
	{
		public const int XML = 1000;		
		public const int TXT = 2000;
		public const int IMGAE = 3000;
		public const int SOUND = 4000;
		public const int ZIP = 5000;
		public const int DATAVO = 6000;
		public const int BINARY = 7000;
		public const int ANIMATION = 8000;	
	}
}
