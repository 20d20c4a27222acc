/*
 * Drives a popup for naming a new content entry: enabling it reloads a counter and label text from
 * PlayerPrefs and resets the input, every frame reruns the content label through SetThai, and
 * Create saves the raised counter, hands the typed text to MenuFile.current and hides the popup.
 */
using UnityEngine;

public class AddFileContent : MonoBehaviour {

    public UILabel lable;
	public GameObject contentText;
    public Color positiveColor;
    public Color nagativeColor;
    public UIButton btnCreate;
    public UIInput input;
    public int countContent;

	void OnEnable()
	{
		countContent = PlayerPrefs.GetInt("countContent");
        lable.text = PlayerPrefs.GetString("CCC_ADDCONTENT");

        input.value = "ชื่อเอกสาร";
    }
	
	void Update()
	{
		contentText.GetComponentInChildren<UILabel>().text = contentText.GetComponentInChildren<UILabel>().text.SetThai();
	}
	
	public void Create()
	{
		// An empty input does nothing, so the popup stays open and the stored counter is
		// unchanged.
		if(contentText.GetComponent<UIInput>().value != string.Empty)
        {
            countContent++;
            PlayerPrefs.SetInt("countContent", countContent);
            PlayerPrefs.Save();
            
            MenuFile.current.data.txt = contentText.GetComponent<UIInput>().value;
            MenuFile.current.AddData();
            
            Close();
        }
    }

    public void Close()
    {
        input.value = string.Empty;
        gameObject.SetActive(false);
    }

    public void UpdateSetThai(UIInput myInput,UILabel myLabel)
    {
	    myLabel.text = myInput.value.SetThai();
    }
}
