/*
 * Builds one row per content entry taken from the AddFileContentEdit component on _editScript and
 * keeps a mark-all toggle over those rows. Start clears the table, shows textWarn and stops when
 * there are no names, otherwise instantiates the rows and repositions the UITable. CheckMark and
 * SelectAllImport keep markall and markTxt in step with each row's on flag.
 */
using UnityEngine;

public class CreateRowsImport : MonoBehaviour
{
	public GameObject _scrollViewContentsTable;
	public GameObject _prefContent;

	public GameObject _editScript;
	
	public int[] cid;
	public string[] cname;

	public GameObject textWarn;
	public GameObject[] content;

	public bool markall;

	public UILabel markTxt;

	void Start()
	{
		content = new GameObject[0];

		foreach(Transform child in _scrollViewContentsTable.transform)
		{
			Destroy(child.gameObject);
		}
				
		// cid and cname are read as parallel arrays: row i is named cid[i] and labelled cname[i],
		// so cid needs at least as many entries as cname.
		cid = _editScript.GetComponent<AddFileContentEdit>().cid;
		cname = _editScript.GetComponent<AddFileContentEdit>().cname;

		if(cname.Length == 0)
		{
			textWarn.SetActive(true);
			return;
		}
		else
		{
			textWarn.SetActive(false);
		}
		
		for(int i = 0; i < cname.Length; i++)
		{

			System.Array.Resize(ref content, content.Length + 1);
			content[i] = Instantiate(_prefContent) as GameObject;
			content[i].transform.parent = _scrollViewContentsTable.transform;
			content[i].transform.position = Vector3.zero;
			content[i].transform.localScale = Vector3.one;
			content[i].transform.name = cid[i] + "";
			content[i].transform.GetChild(1).GetComponent<UILabel>().text = cname[i];
			content[i].GetComponent<AddFileContentListItemEdit>().txt = cname[i];
			
		}
		_scrollViewContentsTable.GetComponent<UITable>().Reposition();
	}

	public void CheckMark()
	{
		// markall is cleared first, so when every child row is on, SelectAllImport flips it to
		// true and shows the unmark-all text; the first row found off stops the scan with the
		// mark-all text.
		markall = false;
		for(int i = 0; i < transform.childCount; i++)
		{
			if(!transform.GetChild(i).GetComponent<AddFileContentListItemEdit>().on)
			{
				markTxt.text = PlayerPrefs.GetString("CCC_MARKALL");
				return;
			}
		}

		SelectAllImport();
	}

	public void SelectAllImport()
	{
		markall = !markall;

		if(markall)
		{
			markTxt.text = PlayerPrefs.GetString("CCC_UNMARKALL");
		}
		else
		{
			markTxt.text = PlayerPrefs.GetString("CCC_MARKALL");
		}
		
		for(int i = 0; i < transform.childCount; i++)
		{
			content[i].GetComponent<AddFileContentListItemEdit>().SelectAll(markall);
		}
	}
}
