using UnityEngine;

namespace Start
{
    /// <summary>The web popups of FileManage (placeholder until they are built).</summary>
    public static class WebPopups
    {
        public static void Build(Shared shared, out GameObject download, out GameObject upload, out GameObject exchange)
        {
            download = Ui.Obj("DownloadPopup", shared.root.transform, false);
            upload = Ui.Obj("UploadPopup", shared.root.transform, false);
            exchange = Ui.Obj("ExchangePopup", shared.root.transform, false);
        }
    }
}
