/*
 * Sends the back key to one open panel. Controllers register a priority and a close callback, and
 * on Escape key-up the enabled controller with the highest priority has its callback run.
 * CreateInstance must be called before any registration.
 */
using System.Collections.Generic;
using UnityEngine;
using Scripts.Com.Game.Module;
using Scripts.Com.Game.IO;

public class PriorityCalculater : ScriptableObject
{
	public static PriorityCalculater instance;
	public List<PriorityData> priorityDataList;

	public static void CreateInstance()
	{
		if (instance != null)
			return ;
		instance = ScriptableObject.CreateInstance<PriorityCalculater>();
		instance.Initialize();
			
	}
	void Initialize()
	{
		priorityDataList = new List<PriorityData>();
		MyInput.instance.OnKeyUpEvent += OnKeyUpEvent;
	}
	void OnKeyUpEvent(KeyCode keyCode)
	{
		if (keyCode == KeyCode.Escape)
		{
			Calculate();
		}
	}
	/// <summary>
	/// A second registration for the same controller is dropped, so the first priority and callback
	/// stay in place.
	/// </summary>
	public void AddPriorityData(int baseNum, PriorityCallBack callBack, IBaseControler baseControler)
	{
		PriorityData _priorityData = new PriorityData();
		_priorityData.baseControler = baseControler;
		_priorityData.baseNum = baseNum;
		_priorityData.callBack = callBack;

		for (int i = 0, length = priorityDataList.Count; i < length; i++)
		{
			if (priorityDataList[i].baseControler == baseControler)
				return;
		}

		priorityDataList.Add(_priorityData);

	}
	public void Calculate()
	{
		int _length = priorityDataList.Count;
		PriorityData _priorityData;
		int _MaxBaseIndex = -1;

		for (int i = 0; i < _length; i++)
		{
			_priorityData = priorityDataList[i];
			if (_priorityData.baseControler.enabled)
			{
				_priorityData.currentPriority = _priorityData.baseNum;
				if (_MaxBaseIndex == -1)
				{
					_MaxBaseIndex = i;	
				}
				else
				{
					// Because the comparison is strict, ties go to the earlier entry: with enabled
					// A(3), B(3) and C(5), C wins; with only A(3) and B(3), A wins.
					if (priorityDataList[_MaxBaseIndex].currentPriority < _priorityData.currentPriority)
					{
						_MaxBaseIndex = i;
					}
				}
				
			}
			else
			{
				_priorityData.currentPriority = 0;
			}
		}

		// If no controller is enabled, Escape does nothing.
		if (_MaxBaseIndex != -1)
		{
			priorityDataList[_MaxBaseIndex].callBack(null);
		}

	}

}
public class PriorityData
{
	public int currentPriority;
	public int baseNum;
	public PriorityCallBack callBack;
	public IBaseControler baseControler;
}
