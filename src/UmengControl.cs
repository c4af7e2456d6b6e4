/*
 * Starts the analytics library at Start with the inspector's Android key and the channel
 * "android".
 */
using UnityEngine;

public class UmengControl : Singleton<UmengControl> {
	UmengControl ()
	{
	}

	public string umengAndroidId;
	public string umengIosId;
	
	// Use this for initialization
	void Start () {
		Umeng.Analytics.StartWithAppKeyAndChannelId (umengAndroidId, "android");
	}
}
