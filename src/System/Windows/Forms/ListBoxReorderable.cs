/*
 * A list box whose items the user can drag with the left button to a new position, when AllowDrop
 * is true. A mouse move with the button held starts a Move drag of the item under the pointer and
 * remembers its index. While dragging, a timer runs whenever the pointer is near the top or bottom
 * edge, and each tick scrolls one row. The drop removes the item, reinserts it at the index under
 * the pointer and selects it. The dragStarted flag limits all of this to drags that began in this
 * list.
 */
using System.ComponentModel;
using System.Reflection;

// ReSharper disable once CheckNamespace
namespace System.Windows.Forms // NOSONAR
{
    [DesignerCategory("code")]
    [Obfuscation(Exclude = false, Feature = "preset(maximum)")]
    public class ListBoxReorderable : ListBox
    {
        /// <summary>
        /// A pointer within this many pixels of the top or bottom client edge makes the list
        /// auto-scroll.
        /// </summary>
        private const int ListBoxAutoScrollMargin = 3;

        private Timer timerScroll;

        private bool dragStarted;
        private int dragSourceIndex = -1;

        public ListBoxReorderable()
        {
            // Each 130 ms tick scrolls one row, about seven to eight rows a second.
            timerScroll = new Timer
            {
                Interval = 130,
            };
            timerScroll.Tick += TimerScroll_Tick;
        }

        protected override void Dispose(bool disposing)
        {
            // The null check and reset let Dispose run more than once without touching a disposed
            // timer.
            if (null != timerScroll)
            {
                timerScroll.Enabled = false;
                timerScroll.Tick -= TimerScroll_Tick;
                timerScroll.Dispose();
                timerScroll = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Each new press clears the flag so the next move with the button held can start a
            // fresh drag.
            dragStarted = false;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button
                && !dragStarted
                && AllowDrop)
            {
                // IndexFromPoint gives a negative index when the pointer is not over an item, and
                // then no drag starts.
                dragSourceIndex = IndexFromPoint(e.X, e.Y);
                if (0 <= dragSourceIndex)
                {
                    dragStarted = true;
                    // DoDragDrop does not return until the drop or cancel, and the drag-over and
                    // drop handlers run during that call.
                    DoDragDrop(Items[dragSourceIndex], DragDropEffects.Move);
                }
            }
            base.OnMouseMove(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            // Only drags that began in this list get the Move effect and the edge scrolling.
            if (dragStarted)
            {
                e.Effect = DragDropEffects.Move;

                var clientPos = PointToClient(MousePosition);
                timerScroll.Enabled = (clientPos.Y <= ListBoxAutoScrollMargin
                                       || ClientSize.Height - ListBoxAutoScrollMargin <= clientPos.Y);
            }
        }

        protected override void OnDragLeave(EventArgs e)
        {
            // A drag that leaves the list, to be dropped elsewhere or cancelled, stops the scrolling.
            timerScroll.Enabled = false;
            base.OnDragLeave(e);
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            timerScroll.Enabled = false;

            if (dragStarted)
            {
                // The drop event reports screen coordinates, so they are converted to client
                // coordinates before hit-testing.
                var clientPos = PointToClient(new Point(e.X, e.Y));
                var dragTargetIndex = IndexFromPoint(clientPos);

                if (0 > dragTargetIndex)
                {
                    // A drop below the last item moves the item to the end; for example, with 5
                    // items the target becomes 4.
                    dragTargetIndex = Items.Count - 1;
                }
                if (0 <= dragSourceIndex && 0 <= dragTargetIndex && dragSourceIndex != dragTargetIndex)
                {
                    // After RemoveAt, later items shift down one place, so inserting at the target
                    // index lands exactly there. In [A,B,C,D,E], moving 1 to 3 gives [A,C,D,E] and
                    // then [A,C,D,B,E].
                    object source = Items[dragSourceIndex];
                    //Remove source object
                    Items.RemoveAt(dragSourceIndex);
                    //Insert it at the new position
                    Items.Insert(dragTargetIndex, source);
                    // The moved item is selected so it stays highlighted at its new place.
                    SelectedIndex = dragTargetIndex;
                }

                dragStarted = false;
            }
        }

        private void TimerScroll_Tick(object sender, EventArgs e)
        {
            var clientPos = PointToClient(MousePosition);
            if (clientPos.Y <= ListBoxAutoScrollMargin)
            {
                // Each tick moves one row toward the edge the pointer is near.
                TopIndex -= 1;
            }
            else if (clientPos.Y >= ClientSize.Height - ListBoxAutoScrollMargin)
            {
                TopIndex += 1;
            }
        }
    }
}
