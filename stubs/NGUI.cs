// Stand-in for NGUI, the UI library: widgets keep their values and tweens run in game time;
// nothing is drawn.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	public Color color = Color.white;
	public float aspectRatio = 1f;
	protected int mWidth = 100, mHeight = 100;
	AspectRatioSource mKeepAspectRatio;

	/// <summary>Kept in 0..1.</summary>
	public float alpha { get { return color.a; } set { color.a = Math.Clamp(value, 0f, 1f); } }

	/// <summary>Setting it keeps the current aspect ratio; setting one side then sets the other.</summary>
	public AspectRatioSource keepAspectRatio {
		get { return mKeepAspectRatio; }
		set {
			mKeepAspectRatio = value;
			if (value != AspectRatioSource.Free) aspectRatio = (float)mWidth / mHeight;
		}
	}
	public int width {
		get { return mWidth; }
		set {
			mWidth = value;
			if (mKeepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = (int)Math.Round(value / aspectRatio);
		}
	}
	public int height {
		get { return mHeight; }
		set {
			mHeight = value;
			if (mKeepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = (int)Math.Round(value * aspectRatio);
		}
	}
}

public class UITexture : UIWidget {
	public Texture mainTexture;
	public Material material;

	/// <summary>Sizes the widget to its texture.</summary>
	public void MakePixelPerfect() {
		if (mainTexture == null) return;
		mWidth = mainTexture.width;
		mHeight = mainTexture.height;
	}
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UIProgressBar : MonoBehaviour {
	float mValue;
	/// <summary>Kept in 0..1.</summary>
	public float value { get { return mValue; } set { mValue = Math.Clamp(value, 0f, 1f); } }
}

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
}

public class UIDragObject : MonoBehaviour { }

/// <summary>Runs from 0 to 1 (forward) or back to 0 (reverse) over its duration while enabled.</summary>
public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public float tweenFactor;
	int direction = 1;

	public void PlayForward() {
		direction = 1;
		enabled = true;
	}

	public void PlayReverse() {
		direction = -1;
		enabled = true;
	}

	void Update() {
		tweenFactor = Math.Clamp(tweenFactor + direction * Time.deltaTime / duration, 0f, 1f);
		OnUpdate(tweenFactor);
		if (tweenFactor == (direction > 0 ? 1f : 0f)) enabled = false;
	}

	protected abstract void OnUpdate(float factor);

	protected static Vector3 Lerp(Vector3 from, Vector3 to, float factor) { return from + (to - from) * factor; }
}

public class TweenScale : UITweener {
	public Vector3 from = new Vector3(1f, 1f, 1f), to = new Vector3(1f, 1f, 1f);
	protected override void OnUpdate(float factor) { transform.localScale = Lerp(from, to, factor); }
}

public class TweenRotation : UITweener {
	public Vector3 from, to, value;
	protected override void OnUpdate(float factor) { value = Lerp(from, to, factor); }
}

public class TweenPosition : UITweener {
	public Vector3 from, to;
	public bool worldSpace;

	protected override void OnUpdate(float factor) {
		if (worldSpace) transform.position = Lerp(from, to, factor);
		else transform.localPosition = Lerp(from, to, factor);
	}

	/// <summary>Moves the object from where it is to pos over the duration.</summary>
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace) {
		TweenPosition tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
		tween.worldSpace = worldSpace;
		tween.from = worldSpace ? go.transform.position : go.transform.localPosition;
		tween.to = pos;
		tween.duration = duration;
		tween.tweenFactor = 0f;
		tween.PlayForward();
		return tween;
	}
}

/// <summary>Fades the widget on its object, if it has one.</summary>
public class TweenAlpha : UITweener {
	public float from = 1f, to, value = 1f;

	protected override void OnUpdate(float factor) {
		value = from + (to - from) * factor;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = value;
	}
}

public static class NGUITools {
	static readonly System.Random random = new System.Random();

	/// <summary>Sends the message to every active GameObject.</summary>
	public static void Broadcast(string funcName) {
		foreach (GameObject go in PlayerLoop.Active()) go.SendMessage(funcName);
	}

	/// <summary>Both bounds are included.</summary>
	public static int RandomRange(int min, int max) { return random.Next(min, max + 1); }
}
