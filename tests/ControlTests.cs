/*
 * Checks that RefreshingComboBox shows a ComboItem as key, comma, value, and that a later change
 * to the item's Value shows only after RefreshItems.
 */
using System.Windows.Forms;
using Xunit;

namespace IxteVex.Tests
{
    public class ControlTests
    {
        [Fact]
        public void ComboBoxShowsChangedItemAfterRefresh()
        {
            using (var form = new Form())
            {
                var combo = new RefreshingComboBox();
                form.Controls.Add(combo);
                var item = new ComboItem("7", "Red");
                combo.Items.Add(item);
                combo.SelectedIndex = 0;
                Assert.Equal("7, Red", combo.Text);

                item.Value = "Blue";
                // Changing the item alone leaves the shown text stale.
                Assert.Equal("7, Red", combo.Text);
                combo.RefreshItems();
                Assert.Equal("7, Blue", combo.Text);
            }
        }
    }
}
