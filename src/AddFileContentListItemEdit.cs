/// <summary>
/// Editable content file row with a mark toggle, as AddSubjectListItemEdit is for levels.
/// </summary>
public class AddFileContentListItemEdit : AddSubjectListItemEdit {

	public new void Select() {
		SelectAll(!on);
		AddFileContentEdit.current.CheckMark();
	}
}
