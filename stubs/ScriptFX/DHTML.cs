// Stand-in for the browser DOM as Script# sees it (System.DHTML): a document body holding elements by id.
using System.Collections.Generic;

namespace System.DHTML
{
    public class DOMElement
    {
        readonly List<DOMElement> childNodes = new List<DOMElement>();

        internal DOMElement(string tagName)
        {
            // TagName keeps the case it was created with, so "div" stays "div", where a browser's
            // HTML document reports it as "DIV".
            TagName = tagName;
        }

        public string TagName { get; private set; }
        public string ID { get; set; }
        public string InnerHTML { get; set; } = "";

        public void AppendChild(DOMElement child)
        {
            childNodes.Add(child);
        }

        public void RemoveChild(DOMElement child)
        {
            childNodes.Remove(child);
        }

        internal DOMElement Find(string id)
        {
            if (ID == id)
                return this;
            foreach (DOMElement child in childNodes)
            {
                DOMElement found = child.Find(id);
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public static class Document
    {
        public static readonly DOMElement Body = new DOMElement("body");

        public static DOMElement CreateElement(string tagName)
        {
            return new DOMElement(tagName);
        }

        public static DOMElement GetElementById(string id)
        {
            return Body.Find(id);
        }
    }
}

namespace System.DHTML.UI
{
    internal class Placeholder { }
}
