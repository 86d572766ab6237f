/*
 * An empty model base class with only a parameterless constructor.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module
{
	public class BaseModel {

		public BaseModel()
		{

		}

	}
	
}
