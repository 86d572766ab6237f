/*
 * Routes in-app payments by payType. Initialize must run first: it creates the id-to-delegate
 * table and, under ShouMengBilling, adds a ShouMengPayManager to the Driver/MainCamera object and
 * initializes it. Callers Register a success delegate per product id and then call RequestPayment.
 * A success reported by ShouMengPayManager comes back through PaymentSuccess, which invokes that
 * id's delegate. Under Normal every call does nothing and RequestPayment returns false.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaymentManager{
	public delegate void PaymentSuccessEvent(string productId);
	public enum PayType
	{
		Normal,
		ShouMengBilling,

	}

	public static PayType payType = PayType.ShouMengBilling;

	private static  Dictionary<string,PaymentSuccessEvent> paymentDic;

	private static void InitComponent()
    {
		paymentDic = new Dictionary<string, PaymentSuccessEvent> ();

		switch (payType) {
		case PayType.Normal:
			break;
		case PayType.ShouMengBilling:
            ShouMengPayManager.instance= GameObject.Find("Driver/MainCamera").AddComponent<ShouMengPayManager>();
            
			break;
		}
    }
	public static void Initialize()
    {
		InitComponent ();
		switch (payType) {
		case PayType.Normal:
			break;
		case PayType.ShouMengBilling:
            ShouMengPayManager.instance.Initialize();
			break;
		}
    }
	public static void Register(string id,PaymentSuccessEvent payDelegate)
	{
		switch (payType) {
		case PayType.Normal:
			break;
		case PayType.ShouMengBilling:
			if (payDelegate == null) {
				Debug.Log("delagate can't be null！");
				return;
			}
			Debug.Log("paymentDic ="+(paymentDic==null));
			// Each id holds at most one delegate; a second registration is logged and ignored, so
			// call RemoveId first to replace one.
			if (!paymentDic.ContainsKey(id))
			{
				paymentDic.Add(id,payDelegate);
			}
			else
			{
				Debug.LogError("Id already has Register");
			}
			break;
		}
	}
	public static void RemoveId(string id)
	{
		if (paymentDic.ContainsKey (id)) {
			paymentDic.Remove(id);
		}
	}

	public static void PaymentSuccess(string id)
	{
		switch (payType) {
		case PayType.Normal:
			break;
		case PayType.ShouMengBilling:
			if (paymentDic.ContainsKey(id)) {
				paymentDic[id](id);
			}
			break;
		}
	}

	public static bool RequestPayment(string id)
	{
		switch (payType) {
		case PayType.Normal:
			return false;
		case PayType.ShouMengBilling:
			if (paymentDic.ContainsKey(id)) {
				ShouMengPayManager.instance.CallPayMethod(id);
			}
			// Returns true whether or not the id was registered; the pay call goes out only for
			// registered ids.
			return true;
		}
		return false;
	}
}
