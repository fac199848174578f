// Stands in for the NGUI kit: UIPlayTween, which plays the tweens of its object and its children together.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	// The tweens played are those of this object and, as the game's loading and tip prefabs have it, its children.
	public bool includeChildren = true;
	public int tweenGroup;
	public bool resetOnPlay;

	public void Play(bool forward)
	{
		UITweener[] tweens = includeChildren ? GetComponentsInChildren<UITweener>(true) : GetComponents<UITweener>();
		foreach (UITweener tw in tweens)
		{
			if (tweenGroup != 0 && tw.tweenGroup != tweenGroup) continue;
			if (resetOnPlay) tw.ResetToBeginning();
			tw.Play(forward);
		}
	}
}
