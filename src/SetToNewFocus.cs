/*
 * Points the keyboard's numberTextMesh at the given object's UIInput.
 */
using UnityEngine;

public class SetToNewFocus : MonoBehaviour
{
	public SetToNewFocus()
	{
	}

	public void SetNew(GameObject mathKeyBoard, GameObject go){
		print(mathKeyBoard);
		mathKeyBoard.GetComponent<MathKeyboard>().numberTextMesh = go.transform.GetComponent<UIInput>();

	}
}
