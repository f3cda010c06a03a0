/*
 * On startup it initializes the ad and platform SDKs and makes sure a persistent callback object
 * exists. It then fetches server config and reads the Community flag from it.
 */
using Idreamsky.Internal;
using UnityEngine;
using IdreamSky.SimpleJSON;

/// <summary>
/// 初始化SDK代码
/// </summary>
public class InitSDK : MonoBehaviour
{

	void Awake()
	{
        AggregationAdsSDK.AggregationVideoAd.InitSDK("YOUR_AD_APP_ID");

		var callbackObject = GameObject.Find ("IdreamSkySDKCallback");
		// Looking the object up by name first keeps a single callback object when one already
		// exists.
		if (callbackObject == null) {
			callbackObject = new GameObject ("IdreamSkySDKCallback");
			DontDestroyOnLoad (callbackObject);
			callbackObject.AddComponent<IdreamSkySDKCallback> ();
		}
		IdreamSkySDK.InitSDK ();




		//SDK初始化功能，配置业务
		StartCoroutine( IdreamSkySDKServerConfig.Start((string configJson) => {
			try {
				JSONArray configs = JSON.Parse(configJson).AsArray;
				if (configs != null) {
					foreach (var config in configs) {
						// Each entry's event_ext is itself a JSON string that is parsed a second
						// time. Later entries overwrite the flag, and any parse error leaves it
						// unchanged.
						if (config != null && config ["event_ext"] != null) {
							JSONNode node = JSON.Parse (config ["event_ext"]);
							if (node != null && node ["Community"] != null) {
								IdreamSkySDKServerConfig.Community = node ["Community"].AsBool;
							}
						}
					}
				}
			} catch {

			}
		}) );
	}



}
