/*
 * Static wrappers that ask an Android Java bridge class to load and show banner, interstitial,
 * native and video ads, writing each request to the Android log first. The interstitial, native
 * and full-screen video calls roll a random number, so only a share of requests reach the bridge.
 * OnGetMediaFlag reads an integer back from the bridge.
 */
using UnityEngine;

public class MyAdvertisementManager
{
	public static bool isFirstInGame=true ;
	private static AndroidJavaClass logClass = new AndroidJavaClass ("android.util.Log"); 

	public static  void OnShowInnerAds(int indexborder) {
		Log ("killer--弹出插屏广告："+indexborder);
		// Range with int bounds returns 0 to 9, so indexborder is the chance in tenths: 3 shows
		// the ad 30 percent of the time, 10 or more always shows it, and 0 or less never does.
		int border = UnityEngine.Random.Range (0, 10);
		if (border < indexborder) {
			AndroidJavaClass jo = new AndroidJavaClass ("org.roid.sharp.ILBridge");
			jo.CallStatic ("mediaLoadInter");
		}
	}
	public static void OnShowBannerAds(bool istop){
		Log ("killer--弹出Banner广告："+istop);
		AndroidJavaClass jo = new AndroidJavaClass ("org.roid.sharp.ILBridge");
		jo.CallStatic ("mediaLoadBanner", istop);

	}
	public static  void OnShowNativeAds(int indexborder) {
		Log ("killer--弹出原生插屏广告："+indexborder);
		int border = UnityEngine.Random.Range (0, 10);
		if (border < indexborder) {
			AndroidJavaClass jo = new AndroidJavaClass ("org.roid.sharp.ILBridge");
			jo.CallStatic ("mediaLoadNative");
		}
	}
	public static  int  OnGetMediaFlag() {
		AndroidJavaClass jo = new AndroidJavaClass ("org.roid.sharp.ILBridge");
		int flag=jo.CallStatic<int> ("getMediaFlag");
		return flag;
	}
	public static void OnShowVideoAds(){
		Log ("killer--弹出视频广告：");
		AndroidJavaClass jo = new AndroidJavaClass ("org.roid.sharp.ILBridge");
		jo.CallStatic ("mediaLoadVideo");
	}
	public static void OnShowConfirmVideoAds(){
		Log ("killer--弹出视频广告：");
		AndroidJavaClass jo = new AndroidJavaClass ("org.roid.sharp.ILBridge");
		jo.CallStatic ("mediaLoadConfirmVideo");
	}
	public static  void OnShowScreenVideoAds(int indexborder) {
		Log ("killer--弹出全屏视频广告："+indexborder);
		int border = UnityEngine.Random.Range (0, 10);
		if (border < indexborder) {
			AndroidJavaClass jo = new AndroidJavaClass ("org.roid.sharp.ILBridge");
			jo.CallStatic ("mediaLoadInterVideo");
		}

	}
	public static void OnShowLoopBannerAds(bool istop)
	{
		Log ("killer--弹出LoopBanner广告：" + istop);
		AndroidJavaClass jo = new AndroidJavaClass ("org.roid.sharp.ILBridge");
		jo.CallStatic ("mediaLoopBanner");

	}
	public static void Log(string msg){
		// Writes at info level under the tag Unity; the int that the Java call returns is
		// discarded.
		logClass.CallStatic<int>("i","Unity", msg);
	}
}
