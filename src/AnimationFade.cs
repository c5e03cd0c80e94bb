using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the board's material out over about a second, then hides its renderer.
/// </summary>
public class AnimationFade : MonoBehaviour
{
	public void StartAnimate()
	{
		StartCoroutine(Fade());
	}
	
	private IEnumerator Fade()
	{
		for (float alpha = 1.0f; alpha > 0; alpha -= Time.deltaTime)
		{
			renderer.material.color = new Color(1.0f, 1.0f, 1.0f, alpha);
			yield return null;
		}
		renderer.enabled = false;
	}
}
