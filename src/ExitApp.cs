/*
 * Exposes OnExit, which closes the application through Application.Quit.
 */
using UnityEngine;

public class ExitApp : MonoBehaviour 
{
	public void OnExit()
	{
		Application.Quit();
	}
}
