using UnityEngine;

public class RONativeBridge : PersistentSingleton<RONativeBridge> {

	// no native side on this platform: every call answers an empty string
	public string CallFromUnity(string functionName, string param) {
		return "";
	}
}
