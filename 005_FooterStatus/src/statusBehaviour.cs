/*
 * Stores footer status values on a ScriptFX behavior and, whenever hours are set, writes the hour
 * count as text into the page element with id ctlFooterStatus.
 */
using ScriptFX;
using ScriptFX.UI;

using System.DHTML;
using System.DHTML.UI;

namespace FooterStatus
{
    public class statusBehaviour : Behavior {
        private int _hoursLeft;
        private int _minsLeft;
        private int _items;
        private double _size;

        public statusBehaviour(DOMElement domElement, string id)
            : base(domElement, id) {
            _hoursLeft = 0;
        }

        public override void Dispose() {
            base.Dispose();
        }

        /// <summary>
        /// Only this setter repaints; the other setters just store their values.
        /// </summary>
        public void setHours(int value) {
            _hoursLeft = value;
            paintControl();
        }

        public void setMins(int value) {
            _minsLeft = value;
        }

        public void setItems(int value) {
            _items = value;
        }

        public void setSize(double value) {
            _size = value;
        }

        private void paintControl() {
            // Looked up by id on every paint, not taken from the attached element.
            DOMElement div = Document.GetElementById("ctlFooterStatus");
            div.InnerHTML = _hoursLeft.ToString();
        }
    }
}
