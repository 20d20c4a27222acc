/*
 * Drives an on-screen keyboard that edits a UIInput one symbol at a time. Each button press plays
 * a short shrink-and-return animation. It then rebuilds the symbol array from the field's current
 * text, appends the button's name as a symbol or removes the last one, and writes the joined
 * symbols back to the field. Because the array is rebuilt from the field first, typed text and
 * button input form one sequence.
 */
using UnityEngine;

public class MathKeyboard : MonoBehaviour {
	
	public int maxCharacter = 10;
	public UIInput numberTextMesh;
	public GameObject buttonGroup;
	
	private string[] txtValue;
	private string curText;
	private int rearPos;
	private GameObject numfieldbar;
	private Vector3 buttonpadpos;
	private Vector3 modpos;
	private Vector3[] togglePos;

	// Use this for initialization
	void Start () {	
		txtValue = new string[maxCharacter];
		rearPos = 0;

		for(int i = 0; i < maxCharacter; i++) 
			txtValue[i] = string.Empty;
	}
	
	// Method: Update txtValue
	public void UpdateValue(GameObject v){
		// The button's GameObject name is the symbol to add, or "delete" to remove the last one.
		string valuetoadd = v.name;
		
		PressEffect(v.transform);
		
		SetNewText(numberTextMesh.value);
		
		if(valuetoadd != "delete"){
			// Appends only while fewer than maxCharacter symbols are held. With the default of 10,
			// a field already holding 10 or more characters ignores presses.
			if(rearPos < maxCharacter){
				if(valuetoadd == ">="){
					valuetoadd = "≥"; }
				else if(valuetoadd == "<="){
					valuetoadd = "≤"; }
				else if(valuetoadd == "/"){
					valuetoadd = "÷"; }
				
				txtValue[rearPos] = valuetoadd;
				rearPos = rearPos + 1;
			}
		}
		else{
			// With one or zero symbols, deleting clears slot 0 and sets rearPos to 0, so it never
			// goes negative. For example, "12" becomes "1", then "".
			if(rearPos - 1 <= 0){
				txtValue[0] = string.Empty;
				rearPos = 0;
			}
			else{
				txtValue[rearPos - 1] = string.Empty;
				rearPos = rearPos - 1;
			}
		}
		UpdateText();
	}
	
	private void PressEffect(Transform tar){
		tar.localScale = Vector3.one;
		// Shrinks to 0.9 over 0.05 s. iTween then calls PressEffect2 on this object with the
		// button, which restores full scale.
		iTween.ScaleTo(tar.gameObject,iTween.Hash("scale", new Vector3(0.9f, 0.9f, 1f), "time", 0.05f, "oncomplete", "PressEffect2", "oncompletetarget", gameObject, "oncompleteparams", tar.gameObject));
	}
	
	private void PressEffect2(GameObject tar) {
		iTween.ScaleTo(tar, Vector3.one, 0.05f);
	}
	
	private void SetNewText(string newText){
		// The new array holds nulls instead of empty strings. UpdateText's check still adds
		// nothing for them. A longer text, typed into the field, gets a slot per character.
		txtValue = new string[System.Math.Max(maxCharacter, newText.Length)];	
		int i = 0;
		
		if(newText.Length > 0){
			foreach(char c in newText){
				txtValue[i] = c.ToString();
				i++;
			}
			rearPos = newText.Length;
		}else{
			rearPos = 0;
		}
	}
	
	// Method: Update text
	private void UpdateText(){
		curText = string.Empty;
		foreach(string t in txtValue)
			if(t != string.Empty) curText += t;
		
		numberTextMesh.value = curText;
		
		numberTextMesh.isSelected = true;
		numberTextMesh.selectAllTextOnFocus = false;
		print(curText);
	}
	
	private bool CheckRepeatArray(string value, string[] array){
		if(array.Length > 0){
			for(int i = 0; i < array.Length; i++){
				if(array[i] == value) return true;
			}
		}
		return false;
	}
}
