/*
 * Binds one content record to an upload row: shows its name and quiz count per type, and makes a
 * click call UploadEX.current.Upload.
 */
using UnityEngine;

public class ContentForUpload : MonoBehaviour {

    public content detail;

    public UILabel nameLabel;
    public UILabel[] typeLabels;

    public void SetDetail(content value)
    {
        this.detail = value;
        this.nameLabel.text = detail.name.SetThai();
        // ex_type needs at least as many entries as typeLabels; "n0" formats 1200 as "1,200".
        for (int i = 0; i < typeLabels.Length; i++)
        {
            UILabel label = typeLabels[i];
            ex_type type = detail.ex_type[i];

            label.text = type.num_quiz.ToString("n0");
        }
        // Set replaces earlier click handlers instead of adding to them.
        EventDelegate.Set(GetComponent<UIEventTrigger>().onClick, delegate { UploadEX.current.Upload(detail); });
    }
}
