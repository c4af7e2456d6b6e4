// Stand-in for the Umeng analytics SDK, which can't be had here: it sends nothing, and only records
// and logs the key and channel it was started with.
namespace Umeng
{
	public static class Analytics
	{
		public static string appKey, channelId;

		public static void StartWithAppKeyAndChannelId (string appKey, string channelId)
		{
			Analytics.appKey = appKey;
			Analytics.channelId = channelId;
			UnityEngine.Debug.Log ("Umeng: started with key " + appKey + " on channel " + channelId);
		}
	}
}
