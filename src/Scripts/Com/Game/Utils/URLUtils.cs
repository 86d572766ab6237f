/*
 * Builds relative asset paths and returns an empty string when StringUtils.isEmpty reports the id
 * or sound name empty. For example, ModelUrl("m1") gives "Models/m1/m1".
 */
namespace Scripts.Com.Game.Utils {
	public class UrlUtils
	{
		public UrlUtils()
		{
			
		}
		
		public static string ModelUrl(string id)
		{
			if(StringUtils.isEmpty(id))
			{
				return string.Empty;
			}
			
			return "Models/" + id + "/" + id;
		}
		
		public static string ModelTextureUrl(string fold, string id)
		{
			// Only id is checked; fold is used as given, so a null fold yields "Models//Textures/"
			// plus id.
			if(StringUtils.isEmpty(id))
			{
				return string.Empty;
			}
			
			return "Models/" + fold + "/Textures/" + id;
		}
		
		public static string SoundUrl(string type, string name)
		{
			if(StringUtils.isEmpty(name))
			{
				return string.Empty;
			}
			
			return "Sounds/" + type + "/" + name;
		}
		
		public static string ParticleUrl(string id)
		{
			if(StringUtils.isEmpty(id))
			{
				return string.Empty;
			}
			
			return "Particles/" + id + "/" + id;
		}
		
	}
}
