using System;
using System.DHTML;
using System.Globalization;

namespace FooterStatus
{
    /// <summary>
    /// Does the page's part: puts an element with id ctlFooterStatus into the document, attaches
    /// statusBehaviour to it and calls its setters with the values given, such as hours=3 mins=45
    /// items=2 size=1.5, in that order.
    /// </summary>
    public static class Example
    {
        public static string Run(string[] args)
        {
            DOMElement div = Document.CreateElement("div");
            div.ID = "ctlFooterStatus";
            Document.Body.AppendChild(div);
            statusBehaviour status = new statusBehaviour(div, "footerStatus");
            foreach (string arg in args)
            {
                string[] setting = arg.Split('=');
                switch (setting[0])
                {
                    case "hours": status.setHours(int.Parse(setting[1])); break;
                    case "mins": status.setMins(int.Parse(setting[1])); break;
                    case "items": status.setItems(int.Parse(setting[1])); break;
                    case "size": status.setSize(double.Parse(setting[1], CultureInfo.InvariantCulture)); break;
                    default: throw new ArgumentException("no setter for " + setting[0]);
                }
            }
            status.Dispose();
            Document.Body.RemoveChild(div);
            return "<" + div.TagName + " id=\"" + div.ID + "\">" + div.InnerHTML + "</" + div.TagName + ">";
        }

        public static void Main(string[] args)
        {
            Console.WriteLine(Run(args));
        }
    }
}
