/*
 * Reads and sets the vertical scroll position of a PropertyGrid's inner grid view, found as the
 * child control with the Table accessibility role.
 */
using System.Linq;
using System.Windows.Forms;

namespace IxteVex
{
    public class ScrollPropertyGrid : PropertyGrid
    {
        public VScrollBar VScrollBar
        {
            get { return this.Controls.OfType<Control>().Where(ctl => ctl.AccessibilityObject.Role == AccessibleRole.Table).First().Controls.OfType<VScrollBar>().First(); }
        }
        public int GetVScrollPos()
        {
            if (VScrollBar != null)
            {
                return VScrollBar.Value;
            }
            return 0;
        }
        public void SetVScrollPos(int pos_)
        {
            var vScroll = VScrollBar;
            if (vScroll != null)
            {
                // A position past Maximum resets to the top: with Maximum 40, a request for 55
                // scrolls to 0.
                if (pos_ > vScroll.Maximum) pos_ = 0;
                VScrollBar.Value = pos_;
            }
        }
    }
}
