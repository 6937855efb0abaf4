/*
 * Orders ListView items by one column, for use as a list view's item sorter. Compare takes the
 * subitem at SortColumn from both items. It compares their Tag values when both are IComparable,
 * and otherwise compares their text without regard to case. The sign is flipped for descending
 * order.
 */
using System.Collections;
using System.Windows.Forms;

namespace ZenriVel.CommonControls
{
    /// <summary>
    /// This class is an implementation of the 'IComparer' interface.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        /// <summary>
        /// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
        /// </summary>
        public int SortColumn { set; get; }

        /// <summary>
        /// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
        /// </summary>
        public SortOrder Order { set; get; } = SortOrder.Ascending;

        /// <summary>
        /// Case insentive comparer object
        /// </summary>
        private readonly CaseInsensitiveComparer objectCompare = new();

        /// <summary>
        /// This method is inherited from the IComparer interface.
        /// It compares the two objects passed using a case insensitive comparison.
        /// </summary>
        /// <param name="x">First object to be compared</param>
        /// <param name="y">Second object to be compared</param>
        /// <returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater than 'y'</returns>
        public int Compare(object x, object y)
        {
            // Anything that is not a ListViewItem compares as equal, so it keeps no defined order.
            if (x is not ListViewItem xItem || y is not ListViewItem yItem)
                return 0;
            // SortColumn must be below every item's subitem count; column 0 is the item's own
            // text.
            var xSubItem = xItem.SubItems[SortColumn];
            var ySubItem = yItem.SubItems[SortColumn];

            if (null == xSubItem || null == ySubItem)
                return 0;

            // Tags give typed ordering, for example int tags order 9 before 10, where the text
            // "10" would come before "9". Both tags must be of types the first one's CompareTo
            // accepts.
            int compareResult;

            // Get the tag objects of the subitems and perform the comparison in these;
            // Use a regular text-based case-insensitive comparison in case the item tags do not provide a comparer.
            if (xSubItem.Tag is IComparable xTag && ySubItem.Tag is IComparable)
                compareResult = xTag.CompareTo(ySubItem.Tag);
            else
                compareResult = objectCompare.Compare(xSubItem.Text, ySubItem.Text);

            // Calculate correct return value based on object comparison
            if (Order == SortOrder.Ascending)
                return compareResult;
            // Descending negates the result, so 1 becomes -1.
            if (Order == SortOrder.Descending)
                return -compareResult;
            // Any other order, such as SortOrder.None, makes every pair equal.
            return 0;
        }
    }
}
