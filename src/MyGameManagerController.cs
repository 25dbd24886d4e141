/*
 * Keeps one component that drives timed ads and reward videos. Update asks for a top banner about
 * every 20 seconds and a native ad about every 180. StartWatchVideo stores a callback, registers
 * this object's name and WatchVideoFinish with the bridge, and then shows a video. When the bridge
 * later calls WatchVideoFinish, the stored callback runs.
 */
using UnityEngine;
using System;

public class MyGameManagerController :  MonoBehaviour
{
	static private  MyGameManagerController instance;
	private float lerpValue = 20;
	private float interLerpTime = 180;
	private float curTime;
	private float preTime;
	private float interCurTime;
	private float interPreTime;
	void Start ()
	{
		Debug.Log ("killer--MyGameManagerController--Start");
		instance = this;
	}

	public static MyGameManagerController GetInstance ()
	{
		// Creates a new host object, kept across scene loads, only when no instance exists yet.
		if (instance == null) {
			Debug.Log ("killer--MyGameManagerController--创建控制类");
			GameObject newCom = new GameObject ();
			newCom.AddComponent<MyGameManagerController> ();
			newCom.name = "MyGameManagerController";
			newCom.SetActive (true);
			DontDestroyOnLoad (newCom.gameObject);

			instance = newCom.GetComponent<MyGameManagerController> ();
			return instance;
		} else
			return instance;
	}

	void Update(){
		curTime += Time.deltaTime;
		if (curTime - preTime > lerpValue) {
			preTime = curTime;
			MyAdvertisementManager.OnShowBannerAds (true);
		}
		interCurTime += Time.deltaTime;
		if (interCurTime - interPreTime > interLerpTime) {
			interPreTime = interCurTime;
			MyAdvertisementManager.OnShowNativeAds (10);
		}

	}

	public void WatchVideoFinish(){

			Debug.Log ("killer--MyGameManagerController--WatchVideoFinish");
			if (watchVideoFinishAction != null) {
				watchVideoFinishAction ();
			}
	}
	public Action watchVideoFinishAction;
	public void StartWatchVideo(Action action){
		watchVideoFinishAction = action;
		AndroidJavaClass jo = new AndroidJavaClass ("org.roid.sharp.ILBridge");
		// The callback is registered before the video is requested, so the completion call can
		// find this object by its name.
		jo.CallStatic ("setVideoCompleteCallback", gameObject.name,"WatchVideoFinish","rewardId");
		MyAdvertisementManager.OnShowVideoAds ();
	}
}
