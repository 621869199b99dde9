// Stand-in for the Script# runtime (ScriptFX.UI): a behaviour attached to a DOM element.
using System.DHTML;

namespace ScriptFX.UI
{
    public class Behavior
    {
        public Behavior(DOMElement domElement, string id)
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
