using UnityEngine;
using UnityEngine.UI;

public class FadeInOut : MonoBehaviour {

	[ColorUsage(true,true)]
	public Color fadeOutColor;
	[ColorUsage(true,true)]
	public Color fadeInColor;
	public float fadeSpeed;
	public float fadeCounter;
	public bool fadingIn;
	public bool fast;

	// Singleton reference
	private static FadeInOut _self;

	public static bool fadeComplete;
	[HideInInspector]
	public Image _img;

	// Use this for initialization
	void Awake () {
		_self = this;
		_img = this.GetComponent<Image> ();

	}

	// Update is called once per frame
	void Update () {
		if (!fadeComplete) {
			if (fadingIn) {
				if (fast) {
					fadeCounter = 1.0f;
				}
				fadeCounter = fadeCounter + (fadeSpeed * Time.deltaTime);
				if (fadeCounter >= 1.0f) {
					fadeCounter = 1.0f;
					fadeComplete = true;
				}
				_img.color = Color.Lerp (fadeOutColor, fadeInColor, fadeCounter);
			} else {
				if (fast) {
					fadeCounter = 0.0f;
				}
				fadeCounter = fadeCounter - (fadeSpeed * Time.deltaTime);
				if (fadeCounter <= 0.0f) {
					fadeCounter = 0.0f;
					fadeComplete = true;
				}
				_img.color = Color.Lerp (fadeOutColor, fadeInColor, fadeCounter);
			}
		}
	}

	/// <summary>
	/// Static function to invoke fade-in on the Black Fade component.
	/// </summary>
	public static void FadeIn(bool fast = false) {
		_self.fast = fast;
		fadeComplete = false;
		_self.fadingIn = true;
	}

	/// <summary>
	/// Static function to invoke fade-out on the Black Fade component.
	/// </summary>
	public static void FadeOut(bool fast = false) {
		_self.fast = fast;
		fadeComplete = false;
		_self.fadingIn = false;
	}
}
