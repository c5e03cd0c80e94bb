using UnityEngine;

/// <summary>
/// Shows and hides the end-round board; while enabled and shown, a tap calls callback.
/// </summary>
public class EndRoundController : MonoBehaviour
{
	public DelegateVoid callback;
	
	public void ShowBoard()
	{
		renderer.enabled = true;
	}
	
	public void HideBoard()
	{
		renderer.enabled = false;
	}
	
	private void Update()
	{
		if (renderer.enabled && callback != null && Input.GetMouseButton(0))
		{
			callback();
		}
	}
}
