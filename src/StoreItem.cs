/*
 * Opens the store page for packageName, using the web link when running inside the editor.
 */
using UnityEngine;

public class StoreItem : MonoBehaviour {
	public string packageName = string.Empty;
	public void Open() {
		var link = "market://details?id=";
		if(Application.isEditor)
			link = "https://play.google.com/store/apps/details?id=";
		Application.OpenURL(link+packageName);
	}
}
