/*
 * Handles input for one tree column. The resize state sets the column width from the width and
 * pointer position captured when the drag began, and ends through FinishResize on mouse-up or
 * Escape.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZenriVel.CommonControls.TreeViewAdv.Input
{
    internal abstract class ColumnState : InputState
    {
        public ColumnState(TreeViewAdv tree, TreeColumn column)
            : base(tree)
        {
            _column = column;
        }

        private readonly TreeColumn _column;
        public TreeColumn Column
        {
            get { return _column; }
        }
    }

    internal class ResizeColumnState : ColumnState
    {
        readonly int _initWidth;
        Point _initLocation;

        public ResizeColumnState(TreeViewAdv tree, TreeColumn column, Point p) : base(tree, column)
        {
            _initLocation = p;
            _initWidth = column.Width;
        }

        public override void KeyDown(KeyEventArgs args)
        {
            // Every key is swallowed while resizing; Escape ends the drag but keeps the width
            // reached so far.
            args.Handled = true;
            if (args.KeyCode == Keys.Escape)
                FinishResize();
        }

        public override void MouseDoubleClick(TreeNodeAdvMouseEventArgs args)
        {
            Tree.AutoSizeColumn(Column);
        }

        public override void MouseDown(TreeNodeAdvMouseEventArgs args)
        {
        }

		public override bool MouseMove(MouseEventArgs args)
		{
			// Width follows total pointer travel, not per-move deltas: start width 100, start X
			// 200, pointer at 230 gives 130.
			Column.Width = _initWidth + args.Location.X - _initLocation.X;
			Tree.UpdateView();
            return true;
		}

        public override void MouseUp(TreeNodeAdvMouseEventArgs args)
        {
            FinishResize();
        }

        private void FinishResize()
        {
            // ChangeInput runs before the full repaint and the width-changed notification.
            Tree.ChangeInput();
            Tree.FullUpdate();
            Tree.OnColumnWidthChanged(Column);
        }
    }
}
