/*
 * Web page that declares only a main form and a script manager. Its Page_Load returns at once, so
 * no server-side code runs.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace iTunes
{
    public class JF000004 : System.Web.UI.Page
    {
        protected HtmlForm frmMain;
        protected ScriptManager ScriptManager1;

        protected void Page_Load(object sender, EventArgs e)
        {
            return;
        }
    }
}
