/*
 * Exposes ComboBox's protected RefreshItem and RefreshItems so callers can redraw item text after
 * items change.
 */
using System.Windows.Forms;
namespace IxteVex
{
    public class RefreshingComboBox : ComboBox
    {
        public void RefreshItem(int index)
        {
            base.RefreshItem(index);
        }

        public void RefreshItems()
        {
            base.RefreshItems();
        }
    }
}
