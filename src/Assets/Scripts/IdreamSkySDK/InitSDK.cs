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

		var sc = GameObject.Find ("IdreamSkySDKCallback");
		if (sc == null) {
			sc = new GameObject ("IdreamSkySDKCallback");
			DontDestroyOnLoad (sc);
			sc.AddComponent<IdreamSkySDKCallback> ();
		}
		IdreamSkySDK.InitSDK ();




		//SDK初始化功能，配置业务
		StartCoroutine( IdreamSkySDKServerConfig.Start((string p) => {
			try {
				JSONArray arr = JSON.Parse(p).AsArray;
				if (arr != null) {
					foreach (var i in arr) {
						if (i != null && i ["event_ext"] != null) {
							JSONNode node = JSON.Parse ((string)(i ["event_ext"]));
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
