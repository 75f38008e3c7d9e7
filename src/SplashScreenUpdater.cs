/*
 * Picks a splash texture by screen width, using the 1136 texture for any width not listed, and
 * assigns it to the UITexture. A city splash gets a fixed scale for each width; otherwise the
 * object is scaled to the screen size before MakePixelPerfect.
 */
using UnityEngine;

public class SplashScreenUpdater : MonoBehaviour {
	public Texture2D _texture_1024;
	public Texture2D _texture_2048;
	public Texture2D _texture_960;
	public Texture2D _texture_1136;
	Texture _texture;


	public bool isCity;
	void Start () {
		Debug.Log (Screen.width);
		Debug.Log (Screen.height);

		switch (Screen.width) {
		case 1024:
			_texture = _texture_1024;
			if (isCity) {
				transform.localScale = new Vector3(1228, 921, 1);
			}
			break;
		case 2048:
			_texture = _texture_2048;

			if (isCity) {
				transform.localScale = new Vector3(2457, 1843, 1);
			}
			break;
		case 960:
			_texture = _texture_960;
			
			if (isCity) {
				transform.localScale = new Vector3(1152, 768, 1);
			}
			break;
		case 1136:
			_texture = _texture_1136;
			
			if (isCity) {
				transform.localScale = new Vector3(1363, 768, 1);
			}
			break;
		// Unlisted widths get the same texture and scale as 1136.
		default:
			_texture = _texture_1136;
			
			if (isCity) {
				transform.localScale = new Vector3(1363, 768, 1);
			}
			break;
		}

		GetComponent<UITexture> ().mainTexture = _texture;

		if (!isCity) {
			transform.localScale = new Vector3(Screen.width, Screen.height, 1);
		}
		GetComponent<UITexture>().MakePixelPerfect();
	}
	

}
