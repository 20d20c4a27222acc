/*
 * Hover and click effects for NGUI widgets: scale tweens, label and icon tinting, a red highlight
 * bar and a popup sprite. Label tinting depends on whether the widget sits under an
 * AddSubjectMenu, MenuFile or MenuFileContent parent.
 */
using UnityEngine;
using SimpleSQL;

public class OnHoverBtn : MonoBehaviour 
{
	public GameObject highLightRed;
	/// <summary>
	/// RGB channels of 41, 149 and 254 out of 255.
	/// </summary>
	private Color actived = new Color(41/255F, 149/255F, 254/255F);
	private Color inactive = new Color(0, 0, 0);
	
	public void OnOver()
	{
		iTween.ScaleTo(this.gameObject, iTween.Hash("time", 0.3f,"x", 1.5f, "y", 1.5f));
	}
	
	public void OnOverOut()
	{
		iTween.ScaleTo(this.gameObject, iTween.Hash("time", 0.5f,"x", 1, "y", 1));
	}
	
	public void OnClickBtn()
	{
		this.gameObject.transform.localScale = Vector3.one;
		// Resets the scale before tweening from 0.6 back to 1, so repeated clicks always start
		// from the same size.
		iTween.ScaleFrom(this.gameObject, iTween.Hash("time", 0.5f,"x", 0.6f, "y", 0.6f));
	}
	
	public void OnOverChangeColor()
	{
		if(transform.GetComponentInParent<AddSubjectMenu>() && 
		   transform.GetComponentInParent<AddSubjectMenu>().selectMenu.name != transform.name)
		{
			if(transform.GetComponent<UILabel>().enabled)
			{
				transform.GetComponent<UILabel>().color = actived;
			}
			
			string[] allMenu = transform.GetComponentInParent<AddSubjectMenu>().allMenu;
			
			GameObject selectMenu = transform.GetComponentInParent<AddSubjectMenu>().selectMenu;
			
			// Menus after the selected one in allMenu go back to black. Example: with the selected
			// menu at index 1, hovering index 3 stays inactive, while index 0 keeps the active
			// blue.
			if(System.Array.IndexOf(allMenu, transform.name) > System.Array.IndexOf(allMenu, selectMenu.name))
			{
				transform.GetComponent<UILabel>().color = inactive;
			}
		}
		
		if(transform.GetComponentInParent<MenuFile>() || transform.GetComponentInParent<MenuFileContent>())
		{
			transform.GetComponent<UILabel>().color = actived;
		}
	}
	
	public void OnOverChangeColorOut()
	{
		// The selected menu keeps its colour when the pointer leaves.
		if(transform.GetComponentInParent<AddSubjectMenu>() && 
		   transform.GetComponentInParent<AddSubjectMenu>().selectMenu.name != transform.name &&
		   transform.GetComponent<UILabel>().enabled)
		{
			transform.GetComponent<UILabel>().color = inactive;
		}
		
		if(transform.GetComponentInParent<MenuFile>() || transform.GetComponentInParent<MenuFileContent>())
		{
			transform.GetComponent<UILabel>().color = inactive;
		}
	}
	
	public void OnOverChangeColorIcon()
	{
		transform.GetComponent<UI2DSprite>().color = actived;
	}
	
	public void OnOverChangeColorIconOut()
	{
		transform.GetComponent<UI2DSprite>().color = inactive;
	}
	
	public void OnOverHighLight()
	{
		// h_current is static, so only one highlight exists across all buttons; a new hover
		// destroys the previous bar.
		if(h_current)
		{
			Destroy(h_current);
		}
		GameObject go = (GameObject)Instantiate(highLightRed);
		go.transform.parent = this.transform.parent;
		go.transform.localScale = Vector3.one;
		// World x is fixed at 0, while y and z follow the hovered row.
		go.transform.position = new Vector3(0, this.transform.position.y, this.transform.position.z);
		go.GetComponent<UI2DSprite>().depth = 1;
		
		h_current = go;
		
		// Slides the bar in from local x -1920 to its set position.
		iTween.MoveFrom(go, iTween.Hash("time",0.3f, "x", -1920, "islocal", true));
	}
	
	public void OnOverHighLightOut()
	{
		if(h_current)
		{
			Destroy(h_current);
		}
	}

	static GameObject h_current;
	
	public GameObject re;
	public Sprite sprRe;
	public void OnPopupRe()
	{
		if(GetComponent<UILabel>())
		{
			if(GetComponent<UILabel>().text == "Save")
			{
				return ;
			}
		}

		// Sprites named "add" keep re's current sprite; all others switch it to sprRe.
		if(GetComponent<UI2DSprite>().sprite2D.name == "add")
		{
		}
		else
		{
			re.GetComponent<UI2DSprite>().sprite2D = sprRe;
		}
		
		re.GetComponent<UI2DSprite>().MakePixelPerfect();
		re.GetComponent<UI2DSprite>().alpha = 1;

		// Places the popup 50 units below this widget.
		re.transform.localPosition = new Vector3(this.transform.localPosition.x,this.transform.localPosition.y-50 , this.transform.localPosition.z);
	}
	
	public void OnPopupReOut()
	{
		re.GetComponent<UI2DSprite>().alpha = 0;
	}
	
	public void OnExit()
	{
		Application.Quit();
	}
}
