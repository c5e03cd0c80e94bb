using UnityEngine;

/// <summary>
/// Holds the stage ("1" to "4") picked in the native menu; sits on the object tagged "SceneManager".
/// </summary>
public class UnityGameController : MonoBehaviour
{
	public string stage;
}
