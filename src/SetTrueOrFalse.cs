/*
 * The parent label shows this toggle's lowercased name while on and is cleared when off.
 */
using UnityEngine;

public class SetTrueOrFalse : MonoBehaviour
{
	public SetTrueOrFalse ()
	{
	}

	public void SetTrueFalse()
	{
		if(this.GetComponent<UIToggle>().value)
		{
			transform.parent.GetComponent<UILabel>().text = this.name.ToLower();
			
		}
		else
		{
			transform.parent.GetComponent<UILabel>().text = string.Empty;
		}
	}
}
