/*
 * Rewrites the text of its GUIText every frame, swapping each of five Thai marks for a fixed
 * substitute code point unless the character before it is one of six listed code points. Update
 * reads the current text, passes it through setThai and writes the result back, and other code can
 * call the static setThai on any string.
 */
using UnityEngine;

public class SetString : MonoBehaviour {

	GUIText thisGUI ;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Repeating this every frame leaves converted text unchanged, because substitute code
		// points match no case in setThai and kept marks still follow the same character.
		this.gameObject.GetComponent<GUIText>().text = setThai(this.gameObject.GetComponent<GUIText>().text);
	}

	/// <summary>
	/// Works on a char array copy in one left-to-right pass; the check at i-1 is never affected by
	/// an earlier substitution, since no substitute is among the six listed code points.
	/// </summary>
	internal static string setThai(string str) {

		char[] arrCh = str.ToCharArray();

		// An empty string skips the loop and comes back as a new empty string.
		if(arrCh.GetLength(0)>0) // ตรวจสอบความมีอยุ่จริงของตัวอักษร
		{
			for(int i=0;i<arrCh.GetLength(0);i++)
			{
				if((int)arrCh[i] == 3656) // ตรวจสอบ สเลอ (mai-ek)
				{

					// The i == 0 test short-circuits before arrCh[i-1] is read, so a mark at index
					// 0 is always substituted without indexing out of range; for example 3656 at
					// index 0 becomes 63242, while 3656 after 3636 stays as it is.
					if(i == 0 || (int)arrCh[i-1] != 3636 && (int)arrCh[i-1] != 3637 && (int)arrCh[i-1] != 3638 && (int)arrCh[i-1] != 3639 && (int)arrCh[i-1] != 3635 && (int)arrCh[i-1] != 3633)
					{
						arrCh[i] = (char)63242 ;
					} 

				} 
				else if ((int)arrCh[i] == 3657) // ตรวจสอบ ทุฑโท (mai-tho)
				{

					if(i == 0 || (int)arrCh[i-1] != 3636 && (int)arrCh[i-1] != 3637 && (int)arrCh[i-1] != 3638 && (int)arrCh[i-1] != 3639 && (int)arrCh[i-1] != 3635 && (int)arrCh[i-1] != 3633)
					{
						arrCh[i] = (char)63243 ;
					} 

				} 
				else if ((int)arrCh[i] == 3658) // ตรวจสอบ ตรี  (mai-tri)
				{

					if(i == 0 || (int)arrCh[i-1] != 3636 && (int)arrCh[i-1] != 3637 && (int)arrCh[i-1] != 3638 && (int)arrCh[i-1] != 3639 && (int)arrCh[i-1] != 3635 && (int)arrCh[i-1] != 3633)
					{
						arrCh[i] = (char)63244 ;
					} 

				} 
				else if ((int)arrCh[i] == 3659) // ตรวจสอบ จัดวา่ (mai-chattawa)
				{

					if(i == 0 || (int)arrCh[i-1] != 3636 && (int)arrCh[i-1] != 3637 && (int)arrCh[i-1] != 3638 && (int)arrCh[i-1] != 3639 && (int)arrCh[i-1] != 3635 && (int)arrCh[i-1] != 3633)
					{
						arrCh[i] = (char)63245 ;
					} 

				} 
				else if ((int)arrCh[i] == 3660) // ตรวจสอบ ไม้ไต่คู (mai-ha-tu-kun)
				{
						if(i == 0 || (int)arrCh[i-1] != 3636 && (int)arrCh[i-1] != 3637 && (int)arrCh[i-1] != 3638 && (int)arrCh[i-1] != 3639 && (int)arrCh[i-1] != 3635 && (int)arrCh[i-1] != 3633)
						{
							arrCh[i] = (char)63246 ;
						}


		  		} 
			}

		}

		string convstr =new string(arrCh);

		return convstr;
	}

}
