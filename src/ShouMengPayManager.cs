/*
 * Connects PaymentManager to an Android Java pay class through AndroidJavaClass. Initialize must
 * run before CallPayMethod, and OnPaySuccess passes the returned pay code to
 * PaymentManager.PaymentSuccess.
 */
using UnityEngine;

public class ShouMengPayManager : MonoBehaviour {
	public static ShouMengPayManager instance;

	public AndroidJavaClass mobilePayUtils;

    public void Initialize()
    {
		mobilePayUtils = new AndroidJavaClass ("mobi.shoumeng.tkwttgedou.MobilePayUtils");
		mobilePayUtils.CallStatic ("SetTargetGameObject", "MainCamera");
		mobilePayUtils.CallStatic ("SetGameName", "解谜英雄");
    }
	public void CallPayMethod(string billingId)
	{
		mobilePayUtils.CallStatic ("CallPayMethod", billingId);
	}

	private void OnPaySuccess(string payCode)
	{
		Debug.Log ("OnPaySuccess!" + payCode);
		PaymentManager.PaymentSuccess (payCode);
	}
	private void OnPayFailed(string error)
	{
		Debug.Log ("OnPayFailed!" + error);
	}
}
