/*
 * Comparison and pair-swap helpers. Compare maps two numbers to 1, 0 or -1, and each SortTwo
 * overload uses it to swap two slots of a list or array when the first key is larger.
 */
using System.Collections.Generic;

namespace Scripts.Com.Game.Utils
{
public class SortHelper
{
    public SortHelper()
    {
 
    }

    /// <summary>
    /// Three-way comparison: 7 and 2 give 1, 2 and 7 give -1.
    /// </summary>
    public static int Compare(int a,int b)
    {
        if (a > b)
        {
            return 1;
        }
        else if (a == b)
        {
            return 0;
        }
        return -1;
    }

    /// <summary>
    /// With floats, a NaN on either side fails both tests and yields -1.
    /// </summary>
    public static int Compare(float a, float b)
    {
        if (a > b)
        {
            return 1;
        }
        else if(a==b)
        {
            return 0;
        }
        return -1;
    }   

    /// <summary>
    /// 交换对象的位置
    /// </summary>
    /// <typeparam name="Template"></typeparam>
    /// <param name="templateA"></param>
    /// <param name="templateB"></param>
    public static void Swap<Template>(ref Template templateA, ref Template templateB)
	{
		Template t = templateA;
		templateA = templateB;
		templateB = t;
	}

	#region 对数组中的数据交换

    /// <summary>
    /// 将大的往前交换
    /// </summary>
    /// <typeparam name="Template"></typeparam>
    /// <param name="compareA"></param>
    /// <param name="compareB"></param>
    /// <param name="indexA"></param>
    /// <param name="indexB"></param>
    /// <param name="templateList"></param>
    public static void SortTwo<Template>(int compareA, int compareB, int indexA, int indexB, List<Template> templateList)
	{
		// Swaps only when compareA is strictly greater, so equal keys keep their order. Keys 5 and
		// 3 trade the items at indexA and indexB; keys 3 and 5 change nothing. Indices are used
		// only inside the swap, so a bad index throws only then.
		int r = SortHelper.Compare(compareA, compareB);
		
		if(r == 1)
		{
            Template temp = templateList[indexA];
            templateList[indexA] = templateList[indexB];
            templateList[indexB] = temp;
		}
	}

    /// <summary>
    /// 将大的往前交换
    /// </summary>
    /// <typeparam name="Template"></typeparam>
    /// <param name="compareA"></param>
    /// <param name="compareB"></param>
    /// <param name="indexA"></param>
    /// <param name="indexB"></param>
    /// <param name="templateList"></param>
    public static void SortTwo<Template>(float compareA, float compareB, int indexA, int indexB, List<Template> templateList)
	{
		// Same strict greater-than rule with float keys; a NaN key never causes a swap.
		int r = SortHelper.Compare(compareA, compareB);
		
		if(r == 1)
		{
            Template temp = templateList[indexA];
            templateList[indexA] = templateList[indexB];
            templateList[indexB] = temp;
		}
	}

    /// <summary>
    /// 将大的往前交换
    /// </summary>
    /// <typeparam name="Template"></typeparam>
    /// <param name="compareA"></param>
    /// <param name="compareB"></param>
    /// <param name="indexA"></param>
    /// <param name="indexB"></param>
    /// <param name="templateArray"></param>
    public static void SortTwo<Template>(int compareA, int compareB, int indexA, int indexB, Template[] templateArray)
	{
		// Array form of the same rule; an out-of-range index throws only when a swap happens.
		int r = SortHelper.Compare(compareA, compareB);
		
		if(r == 1)
		{
            Template temp = templateArray[indexA];
            templateArray[indexA] = templateArray[indexB];
            templateArray[indexB] = temp;
		}
	}
	
	
	/// <summary>
    /// 将大的往前交换
    /// </summary>
    /// <typeparam name="Template"></typeparam>
    /// <param name="compareA"></param>
    /// <param name="compareB"></param>
    /// <param name="indexA"></param>
    /// <param name="indexB"></param>
    /// <param name="templateArray"></param>
    public static void SortTwo<Template>(float compareA, float compareB, int indexA, int indexB, Template[] templateArray)
	{
		// Float array form; NaN keys leave the array unchanged.
		int r = SortHelper.Compare(compareA, compareB);
		
		if(r == 1)
		{
            Template temp = templateArray[indexA];
            templateArray[indexA] = templateArray[indexB];
            templateArray[indexB] = temp;
		}
	}
	
	#endregion
}
}
