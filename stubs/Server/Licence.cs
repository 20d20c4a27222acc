// Stands in for the licence server behind LogInNew.url (a PHP script taking a posted `cmd`) and
// LogInNew.zipFileUrl (a folder of .enh files), as LogInNew and CCCEFilterScript use them.
// It ALWAYS REFUSES and never makes a key: any path and method is accepted, and the answer
// depends only on the posted `cmd` (the last one, since LogInNew reuses one form):
//   cmd=login, cmd=checkstatus -> 200 `wrong`           (LoginRespond: wrong user/password)
//   cmd=deactivate             -> 200 `not deactivate`  (DeactiveRespond: nothing is changed)
//   any other cmd (export, upload, CCCEFilterScript's queries), any GET (zipFileUrl files)
//                              -> 403 `wrong`           (the WWW gets an error; the callers
//                                                        print it and take no answer)
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace EnhancedServer
{
    public static class Licence
    {
        public static async Task Handle(HttpContext ctx)
        {
            string cmd = null;
            if (HttpMethods.IsPost(ctx.Request.Method))
                cmd = Program.Field(await Program.ReadForm(ctx), "cmd");

            string answer = "wrong";
            if (cmd == "deactivate") answer = "not deactivate";
            else if (cmd != "login" && cmd != "checkstatus") ctx.Response.StatusCode = 403;
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            await ctx.Response.WriteAsync(answer);
        }
    }
}
