using UnityEngine;
using System.Collections;

// yields its WWW once: the coroutine that runs it waits until the download is done
public class WWWRequest : IEnumerator {

	WWW www;
	bool yielded;

	public WWWRequest(WWW www) {
		this.www = www;
	}

	public object Current {
		get { return www; }
	}

	public bool MoveNext() {
		if (yielded) {
			return false;
		}
		yielded = true;
		return true;
	}

	public void Reset() {
		yielded = false;
	}
}
