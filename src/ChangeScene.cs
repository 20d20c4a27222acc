/*
 * Acts as a button: touch events scale the object for press feedback, and a release over it runs
 * the transition named by transitionStyle. That transition is dispatched with SendMessage, so each
 * ChangeType name must match a method here. The transitions fade or move the main camera and call
 * LoadLevel when finished, which as shown saves PlayerPrefs.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour {

	public string sceneName;
	public AudioClip buttonSound;
	public enum ChangeType{FadeOut, FadeSpin, MoveToLeft, MoveToRight, MoveUp, MoveDown,None}
     GameObject cam;
	public float changeSpeed;
	public ChangeType transitionStyle;
	
	
	// Use this for initialization
	void Start () {
		cam = GameObject.FindWithTag("MainCamera");

		// Creates the iTween camera fade overlay that FadeOut and FadeSpin animate later.
		iTween.CameraFadeAdd();
	}
		
	
	void Began (TouchEvent touch)
	{
		iTween.ScaleTo(gameObject,new Vector3(0.8f,0.8f,0.8f),1);
	}
	
	void Moved (TouchEvent touch)
	{
		// Matching is by object name: the button stays shrunk while the touch is over a collider
		// with this name and grows back otherwise.
		if(touch.hit2D.collider == null || touch.hit2D.collider.name != transform.name)
		{
			iTween.ScaleTo(gameObject,Vector3.one,1);
		}
		else if(touch.hit2D.collider.name == transform.name)
		{
			iTween.ScaleTo(gameObject,new Vector3(0.8f,0.8f,0.8f),1);
		}
		else
		{
			iTween.ScaleTo(gameObject,Vector3.one,1);
		}
	}
	
	void Ended (TouchEvent touch)
	{
		iTween.ScaleTo(gameObject,new Vector3(1f,1f,1f),1);
		// The transition starts only if the touch ends over this object, so dragging off cancels
		// it.
		if(touch.hit2D.collider != null && touch.hit2D.collider.name == transform.name)
		{	
			DoChangeScene ();
		}
	}

	public void DoChangeScene(){
		if(buttonSound != null){
			GetComponent<AudioSource>().PlayOneShot (buttonSound);
		}

        if (cam)
        {
            cam.GetComponent<BoxCollider>().enabled = true;
        }

		// Calls the method whose name equals the enum value, e.g. MoveToLeft runs MoveToLeft().
		SendMessage(transitionStyle.ToString());
	}
	
	void None(){
		LoadLevel();
	}
	
	void FadeOut(){
		
		// With ignoretimescale the transition still plays when timeScale is 0. oncompletetarget
		// makes iTween call LoadLevel on this object.
		iTween.CameraFadeTo(iTween.Hash("amount",1,"time",changeSpeed,"oncompletetarget",gameObject,"oncomplete","LoadLevel","ignoretimescale",true));
				
	}
	
	void FadeSpin(){
		
		iTween.RotateTo(cam,new Vector3 (0,0,180),0.9f);
		iTween.CameraFadeTo(iTween.Hash("amount",1,"time",changeSpeed,"oncompletetarget",gameObject,"oncomplete","LoadLevel","ignoretimescale",true));

	}
	
	void MoveToLeft(){
		
		// Moves the camera 10.24 units; the Move methods differ only in the sign and axis of this
		// offset.
		iTween.MoveTo(cam,iTween.Hash("position",new Vector3 (10.24f,0,0),"time",changeSpeed,"oncompletetarget",gameObject,"oncomplete","LoadLevel","ignoretimescale",true));

	}
	void MoveToRight(){
		
		iTween.MoveTo(cam,iTween.Hash("position",new Vector3 (-10.24f,0,0),"time",changeSpeed,"oncompletetarget",gameObject,"oncomplete","LoadLevel","ignoretimescale",true));
	}
	void MoveUp(){
		
		iTween.MoveTo(cam,iTween.Hash("position",new Vector3 (0f,-10.24f,0),"time",changeSpeed,"oncompletetarget",gameObject,"oncomplete","LoadLevel","ignoretimescale",true));
	}
	void MoveDown(){
		
		iTween.MoveTo(cam,iTween.Hash("position",new Vector3 (0f,10.24f,0),"time",changeSpeed,"oncompletetarget",gameObject,"oncomplete","LoadLevel","ignoretimescale",true));
	}
	
	
	void LoadLevel(){
        PlayerPrefs.Save();
	}
		
}
