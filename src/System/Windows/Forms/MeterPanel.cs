/*
 * A panel that draws itself as a horizontal fill bar: a left share matching a ratio from 0 to 1 is
 * painted in ForeColor and the rest in BackColor. The UpdateMeter overloads and Clear only store
 * the clamped ratio, plus a new colour in one overload, and invalidate. The drawing happens in
 * OnPaint on the next repaint.
 */
using System.ComponentModel;
using System.Reflection;

// ReSharper disable once CheckNamespace
namespace System.Windows.Forms // NOSONAR
{
    /// <summary>
    /// Control that forms a progress bar for displaying message send rates
    /// </summary>
    [DesignerCategory("code")]
    [Obfuscation(Exclude = false, Feature = "preset(maximum)")]
    public sealed class MeterPanel : Panel
    {
        /// <summary>
        /// Amount meter is filled between 0.0 and 1.0
        /// </summary>
        double ratio = 0.0;

        /// <summary>
        /// Constructor
        /// </summary>
        public MeterPanel()
            : base()
        {
            // Double buffering stops frequent updates from flickering between the two fills.
            DoubleBuffered = true;
        }

        /// <summary>
        /// Update the meter
        /// </summary>
        /// <param name="color">Foreground color constant</param>
        /// <param name="newRatio">Ratio to display on the meter</param>
        public void UpdateMeter(Color color, double newRatio)
        {
            ForeColor = color;
            // Out-of-range ratios are pinned to the ends; for example, 1.7 shows full and -0.2
            // shows empty.
            ratio = Math.Max(0.0, Math.Min(1.0, newRatio));
            Invalidate();
        }

        /// <summary>
        /// Update the meter
        /// </summary>
        /// <param name="newRatio">Ratio to display on the meter</param>
        public void UpdateMeter(double newRatio)
        {
            ratio = Math.Max(0.0, Math.Min(1.0, newRatio));
            Invalidate();
        }

        /// <summary>
        /// Clears the meter
        /// </summary>
        public void Clear()
        {
            ratio = 0.0;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            // The fill width is the ratio times the panel width, rounded by Convert.ToInt32; for
            // example, 0.25 of 200 px gives 50 px of ForeColor and 150 px of BackColor.
            var barWidth = Convert.ToInt32(ratio * Width);

            // A zero-width bar is not drawn, so an empty meter paints only the background.
            if (barWidth > 0)
            {
                using var fgBrush = new SolidBrush(ForeColor);

                g.FillRectangle(fgBrush, 0, 0, barWidth, Height);
            }

            // At ratio 1.0 the bar covers the full width and no background rectangle is drawn.
            if (barWidth < Width)
            {
                using var bgBrush = new SolidBrush(BackColor);

                g.FillRectangle(bgBrush, barWidth, 0, Width - barWidth, Height);
            }
        }
    }
}
