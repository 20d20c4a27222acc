/*
 * Extension that parses the JSON with Json.NET and returns the new value.
 */
using UnityEngine;
using Newtonsoft.Json;

public static class SenderConvert
{
	public static T Convert<T>(this T t , string json)
	{
		t =  JsonConvert.DeserializeObject<T >(json);
		return t;
	}
}
