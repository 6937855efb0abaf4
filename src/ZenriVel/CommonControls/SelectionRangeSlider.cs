/*
 * Draws a horizontal track with two thumbs that mark a selected sub-range of an integer scale, and
 * lets the user drag either thumb with the left mouse button. A press picks the nearer thumb and
 * stores it in movingMode. Mouse moves push the pointer's scale value through the SelectedMin or
 * SelectedMax setters, and release clears the mode. Those setters enforce the rules: a value is
 * accepted only if it stays within Min..Max and at least MinRange from the other end, and each
 * accepted value raises SelectionChanged and repaints. Painting maps values to pixels on the same
 * Min..Max scale, using visual styles when available and plain system colors otherwise.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace ZenriVel.CommonControls
{
    public class SelectionRangeSlider : Control
    {
        /// <summary>
        /// The initial fields select the whole 0..100 scale with a minimum gap of 10.
        /// </summary>
        private int max = 100;
        private int min;
        private int minRange = 10;
        private int selectedMax = 100;
        private int selectedMin;
        /// <summary>
        /// Records which thumb a drag is moving; it is None outside a left-button drag, and OnPaint
        /// reads it to draw that thumb hot.
        /// </summary>
        private MovingMode movingMode;

        public SelectionRangeSlider()
        {
            InitializeComponent();
            // Double buffering and painting only in WM_PAINT reduce flicker; ResizeRedraw is
            // needed because all geometry in OnPaint derives from ClientSize.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>Fired when SelectedMin or SelectedMax changes.</summary>
        [Description("Fired when SelectedMin or SelectedMax changes.")]
        public event EventHandler SelectionChanged;

        /// <summary>Maximum value of the slider.</summary>
        [Description("Maximum value of the slider.")]
        public int Max
        {
            get => max;
            set
            {
                max = value;
                // Clamps through the fields, so SelectionChanged does not fire and MinRange is not
                // rechecked here; for example, max 50 with selection 20..80 gives 20..50.
                selectedMin = Math.Min(max, selectedMin);
                selectedMax = Math.Min(max, selectedMax);
                Invalidate();
            }
        }

        /// <summary>Minimum value of the slider.</summary>
        [Description("Minimum value of the slider.")]
        public int Min
        {
            get => min;
            set
            {
                min = value;
                selectedMin = Math.Max(min, selectedMin);
                selectedMax = Math.Max(min, selectedMax);
                Invalidate();
            }
        }

        /// <summary>Minimum difference between selected min and max.</summary>
        [Description("Minimum difference between selected min and max.")]
        public int MinRange
        {
            get => minRange;
            set
            {
                minRange = value;
                // Widens Max if needed so the scale can hold the minimum gap: min 0, max 5 and
                // minRange 10 make Max 10.
                Max = Math.Max(min + minRange, max);
            }
        }

        /// <summary>Maximum value of the selection range.</summary>
        [Description("Maximum value of the selection range.")]
        public int SelectedMax
        {
            get => selectedMax;
            set
            {
                // Values outside the range are dropped silently and the old value stays; with
                // SelectedMin 20 and MinRange 10, 25 is ignored and 30 is accepted. The event
                // fires on every accepted write, even when the value is unchanged.
                if (value >= (SelectedMin + MinRange)
                    && value <= Max)
                {
                    selectedMax = value;
                    SelectionChanged?.Invoke(this, EventArgs.Empty);
                    Invalidate();
                }
            }
        }

        /// <summary>Minimum value of the selection range.</summary>
        [Description("Minimum value of the selection range.")]
        public int SelectedMin
        {
            get => selectedMin;
            set
            {
                // Mirrors SelectedMax: with SelectedMax 80 and MinRange 10, 75 is ignored while 70
                // is accepted.
                if (value >= Min
                    && value <= (SelectedMax - MinRange))
                {
                    selectedMin = value;
                    SelectionChanged?.Invoke(this, EventArgs.Empty);
                    Invalidate();
                }
            }
        }

        public override string ToString() => $"{Name}: {SelectedMin} - {selectedMax}";

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Any other button ends a drag, so later moves change nothing.
            if (e.Button != MouseButtons.Left)
            {
                movingMode = MovingMode.None;
                return;
            }

            // Maps the pixel to a scale value on the track OnPaint draws, with integer arithmetic:
            // Width 212, Min 0, Max 100 and X 56 give 25.
            var mouseValue = Min + (e.X - 6) * (Max - Min) / (Width - 12);
            var distanceToMin = Math.Abs(mouseValue - SelectedMin);
            var distanceToMax = Math.Abs(mouseValue - SelectedMax);
            var distance = Math.Min(distanceToMin, distanceToMax);
            // Ties go to the min thumb because the equality test checks distanceToMin first; for
            // example, selection 20..40 and a click at 30 moves the min thumb.
            movingMode = (distance == distanceToMin) ? MovingMode.MovingMin : MovingMode.MovingMax;

            // Applies the press position at once, so a click without dragging already moves the
            // chosen thumb.
            OnMouseMove(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int mouseValue = Min + (e.X - 6) * (Max - Min) / (Width - 12);
            // Values the setters reject are ignored, so a thumb stops MinRange short of the other
            // instead of crossing it.
            if (movingMode == MovingMode.MovingMin)
                SelectedMin = mouseValue;
            if (movingMode == MovingMode.MovingMax)
                SelectedMax = mouseValue;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            movingMode = MovingMode.None;
            // Repaints so the thumb drawn hot during the drag returns to normal.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Insets the track 6 pixels on each side so thumbs centered on its ends stay visible;
            // a 212-pixel-wide control gets a 200-pixel track starting at x 6.
            var trackerWidth = ClientSize.Width - 10 - 2;
            var trackerHeight = ClientSize.Height;
            // The track is at most 6 pixels tall and centered vertically; a 20-pixel-high control
            // puts it at y 7.
            var trackHeight = Math.Min(6, trackerHeight);
            int trackerX = (ClientSize.Width - trackerWidth) / 2;
            int trackerY = ClientRectangle.Y + (trackerHeight - trackHeight) / 2;
            var trackerRectangle = new Rectangle(trackerX, trackerY, trackerWidth, trackHeight);
            var enabled = Enabled;

            if (TrackBarRenderer.IsSupported)
            {
                TrackBarRenderer.DrawHorizontalTrack(e.Graphics, trackerRectangle);
            }
            else
            {
                if (enabled)
                {
                    e.Graphics.FillRectangle(SystemBrushes.ControlDark, trackerRectangle);
                }
                else
                {
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, trackerRectangle);
                }
            }

            int range = Max - Min;

            // Converts scale values to pixels: with a 200-pixel track at x 6 on a 0..100 scale,
            // selectedMin 25 lands at 56.
            int selectedMinPosition = trackerX + ((this.selectedMin - Min) * trackerWidth) / range;
            var selectedMaxPosition = trackerX + ((this.selectedMax - Min) * trackerWidth) / range;
            if (enabled)
            {
                var rect = new Rectangle(
                    selectedMinPosition,
                    trackerY,
                    selectedMaxPosition - selectedMinPosition,
                    trackHeight);
                e.Graphics.FillRectangle(SystemBrushes.Highlight, rect);
            }

            if (TrackBarRenderer.IsSupported)
            {
                var sizeOfOneThumb = TrackBarRenderer.GetBottomPointingThumbSize(
                    e.Graphics,
                    TrackBarThumbState.Normal);

                // Centers the thumbs on their positions and vertically in the control, but never
                // above its top edge.
                var thumbsTop = Math.Max(0, (trackerHeight - sizeOfOneThumb.Height) / 2);
                var minThumbLeft = selectedMinPosition - sizeOfOneThumb.Width / 2;
                var maxThumbLeft = selectedMaxPosition - sizeOfOneThumb.Width / 2;

                var minRectangle = new Rectangle(minThumbLeft, thumbsTop, sizeOfOneThumb.Width, sizeOfOneThumb.Height);
                var maxRectangle = new Rectangle(maxThumbLeft, thumbsTop, sizeOfOneThumb.Width, sizeOfOneThumb.Height);

                if (enabled)
                {
                    var minThumbState = movingMode == MovingMode.MovingMin
                        ? TrackBarThumbState.Hot
                        : TrackBarThumbState.Normal;
                    TrackBarRenderer.DrawBottomPointingThumb(e.Graphics, minRectangle, minThumbState);

                    var maxThumbState = movingMode == MovingMode.MovingMax
                        ? TrackBarThumbState.Hot
                        : TrackBarThumbState.Normal;
                    TrackBarRenderer.DrawBottomPointingThumb(e.Graphics, maxRectangle, maxThumbState);
                }
                else
                {
                    TrackBarRenderer.DrawBottomPointingThumb(e.Graphics, minRectangle, TrackBarThumbState.Disabled);
                    TrackBarRenderer.DrawBottomPointingThumb(e.Graphics, maxRectangle, TrackBarThumbState.Disabled);
                }
            }
            else
            {
                // Fallback thumbs are 10-pixel-wide, full-height boxes centered on each position,
                // raised when enabled and flat when disabled.
                var minLeft = selectedMinPosition - 5;
                var maxLeft = selectedMaxPosition - 5;

                if (enabled)
                {
                    e.Graphics.FillRectangle(SystemBrushes.ControlLight, minLeft, ClientRectangle.Y, 10, trackerHeight);
                    e.Graphics.FillRectangle(SystemBrushes.ControlLight, maxLeft, ClientRectangle.Y, 10, trackerHeight);
                }
                else
                {
                    using var bgBrush = new SolidBrush(BackColor);
                    e.Graphics.FillRectangle(bgBrush, minLeft, ClientRectangle.Y, 10, trackerHeight);
                    e.Graphics.FillRectangle(bgBrush, maxLeft, ClientRectangle.Y, 10, trackerHeight);
                }

                var pressedStyle = enabled ? Border3DStyle.Raised : Border3DStyle.Flat;
                ControlPaint.DrawBorder3D(e.Graphics, minLeft, ClientRectangle.Y, 10, trackerHeight, pressedStyle);
                ControlPaint.DrawBorder3D(e.Graphics, maxLeft, ClientRectangle.Y, 10, trackerHeight, pressedStyle);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the container created in InitializeComponent.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private enum MovingMode
        {
            None = 0,
            MovingMin,
            MovingMax
        }

        #region Windows Designer generated Code
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent() => components = new System.ComponentModel.Container();
        #endregion
    }
}
