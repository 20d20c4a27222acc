/*
 * Holds a format string that other components set and read.
 */
using UnityEngine;

public class QuestionIdentifier : MonoBehaviour {

	private string format;

	public void SetFormat( string format ){
		this.format = format;
	}

	public string GetFormat(){
		return format;
	}

}
