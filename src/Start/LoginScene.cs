/*
 * Builds the sign-in page: a background label asking for the user, a login page with user and
 * password inputs and a status label, and a LogInNew handed all of them plus the shared debug
 * text; Login calls LoginBtnDown, Offline carries its own component, and Setting opens the shared
 * settings.
 */
using UnityEngine;

namespace Start
{
    /// <summary>Scene 1 "Login": the licence sign-in (LogInNew), Offline and the settings.</summary>
    public static class LoginScene
    {
        public static void Build()
        {
            Shared shared = Shared.Build();
            Transform r = shared.root.transform;
            GameObject bg = Ui.Label(r, "Bg", "", "CCC_PLEASE_ENTER_USER").gameObject;
            Transform page = Ui.Obj("LoginPage", r, false).transform;
            // LogInNew sits on its own object with no parent.
            LogInNew login = Ui.Obj("LogInNew", null).Add<LogInNew>();
            login._bg = bg;
            login._loginPage = page.gameObject;
            login._debugText = shared.debugText;
            Ui.Label(page, "UserTitle", "", "CCC_USERNAME");
            login._user = Ui.Input(page, "User").gameObject;
            Ui.Label(page, "PassTitle", "", "CCC_PASSWORD");
            login._pass = Ui.Input(page, "Pass").gameObject;
            login._status = Ui.Label(page, "Status").gameObject;
            Ui.Button(page, "Login", "CCC_LOGIN", login.LoginBtnDown);
            Ui.Button(page, "Offline", "CCC_OFFLINE").Add<Offline>();
            Ui.Button(page, "Setting", "CCC_SETTING", shared.settings.OnClickSettingLogin);
        }
    }
}
