/*
 * Each frame, once the label is at least 84 units tall, sets the parent sprite's bottom anchor
 * offset to zero and refreshes its anchors.
 */
using UnityEngine;

public class SetHeightTextBox : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{

	}
	
	void Update () 
	{
		if(transform.GetComponent<UILabel>().localSize.y >= 84)
		{
			transform.parent.GetComponent<UISprite>().bottomAnchor.absolute = 0;
			transform.parent.GetComponent<UISprite>().UpdateAnchors();
		}
	}
}
