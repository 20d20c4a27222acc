/*
 * Posts a multipart form to mainUrl and hands the response text, or the error message, to a
 * callback. Awake stores the instance in the static current so that other code can start the
 * Method coroutine through it. Field holds a text field, and BinaryData names a file whose bytes
 * are read from disk when the form is built.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Collections.Generic;


public class Sender : MonoBehaviour {
	
	public static Sender current ;
	
	[TextArea] public string mainUrl;
	
	[TextArea] public string result;
	
	void Awake(){
		current = this;
	}
	
	public IEnumerator Method ( List<Field> fields, List<BinaryData> binaryDatas,  Action<string> action)
	{
		WWWForm form = new WWWForm ();
		
		for (int i = 0; i < fields.Count; i++)
						form.AddField (fields [i].name, fields [i].value);
		
		for (int i = 0; i < binaryDatas.Count; i++)
						form.AddBinaryData (binaryDatas [i].name, File.ReadAllBytes (binaryDatas [i].file.FullName), "file" + binaryDatas [i].file.Extension, "multipart/form-data");
		
		WWW www = new WWW (mainUrl, form);
		print (mainUrl);
		
		// Checks once per frame until the request finishes, then stores the outcome in result
		// before the callback runs.
		while (!www.isDone)
						yield return new WaitForEndOfFrame();
		
		
		if (!string.IsNullOrEmpty(www.error))
		{
			print(www.error);
			result = www.error;
		}else{
			result = www.text;
		}
		www.Dispose();
		action(result);
	}
}


[Serializable]
public struct Field{
	public string name;
	public string value;
	public Field(string n,string v){
		name = n;
		value = v;
	}
}
[Serializable]
public struct BinaryData{
	public string name;
	public FileInfo file;
	public BinaryData(string n,FileInfo v){
		name = n;
		file = v;
	}
}
