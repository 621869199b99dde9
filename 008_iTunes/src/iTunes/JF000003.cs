/*
 * Web page that pairs a send button with a text box inside an update panel. butSend_Click replaces
 * the box's text with a fixed message on each asynchronous postback, and Page_Load returns without
 * doing anything.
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
    public class JF000003 : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected ScriptManager ScriptManager1;
        protected UpdatePanel UpdatePanel1;
        protected TextBox txtASPTextBox;
        protected Button butSend;

        protected void Page_Load(object sender, EventArgs e)
        {
            return;
        }

        protected void butSend_Click(object sender, EventArgs e)
        {
            // Any text the user typed is discarded and replaced with this message.
            this.txtASPTextBox.Text = "Updated from async postback via update panel";
        }
    }
}
