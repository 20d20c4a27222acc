using UnityEngine;

namespace Start
{
    /// <summary>Scene 0 "Start": the first-start setup (StartDB) behind the intro fade, with the blank logo, title and loading label.</summary>
    public static class StartScene
    {
        public static void Build()
        {
            GameObject start = Ui.Obj("Start", null);
            start.Add<StartDB>().skipLogin = false;
            InitialScene intro = start.Add<InitialScene>();
            intro.fadeInType = InitialScene.FadeInType.FadeOut;
            intro.fadeInSpeed = 1;
            start.Add<BoxCollider2D>();
            start.Add<LocalizeController>().localDB = "localize.db";
            Ui.Picture(start.transform, "Logo").gameObject.Add<ZoomEffect>().scale = new Vector3(1.1f, 1.1f, 1);
            Ui.Label(start.transform, "Title", Application.productName).gameObject.Add<SwingEffect>();
            Ui.Label(start.transform, "Loading", "...").gameObject.Add<fadeEffect>();
        }
    }
}
