/*
 * Binary serialization binder that ignores the recorded assembly name and looks up typeName in the
 * running assembly. It returns null when no such type exists there.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

using System.Runtime.Serialization;


namespace Scripts.Com.Game.Utils 
{
	public class UBinder : SerializationBinder
	{
		public UBinder()
		{
			
		}
		
		public override Type BindToType(string assemblyName, string typeName)
		{
			Assembly ass = Assembly.GetExecutingAssembly();
			
			return ass.GetType(typeName);
		}
	}
}
