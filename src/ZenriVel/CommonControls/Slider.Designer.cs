using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ZenriVel.CommonControls.Properties;

namespace ZenriVel.CommonControls
{
    public partial class Slider
    {
        // Lazy thumb stuff
        static readonly Lazy<Image> ThumbValue = new(() => Resources.thumb);
        static readonly Lazy<Image> ThumbGreyValue = new(() => Resources.thumbGrey);
        static readonly Lazy<Image> ThumbGreyHotValue = new(() => Resources.thumbGreyHot);
        static readonly Lazy<Image> ThumbGreyPressedValue = new(() => Resources.thumbGreyPressed);
        static readonly Lazy<Image> ThumbHotValue = new(() => Resources.thumbHot);
        static readonly Lazy<Image> ThumbPressedValue = new(() => Resources.thumbPressed);

        static readonly Lazy<Image> TrackEdgeValue = new(() => Resources.trackEdge);
        static readonly Lazy<Image> TrackGreyEdgeValue = new(() => Resources.trackGreyEdge);
        static readonly Lazy<Image> TrackGreyMiddleValue = new(() => Resources.trackGreyMiddle);
        static readonly Lazy<Image> TrackMiddleValue = new(() => Resources.trackMiddle);

        private const int TrackHeight = 4;

        private Rectangle thumbRectangle;
        private SliderThumbState thumbState;

        private double tickSpace;
        private Rectangle trackRectangle;
        private double value;
        private const int WmKeydown = 0x0100;

        public Slider(int maximum, Size sliderSize)
        {
            SetRange(0, maximum);
            SetBounds(Bounds.Left, Bounds.Top, sliderSize.Width, sliderSize.Height);
            Initialize();
        }

        public Slider()
            : this(100, new Size(100, 20))
        { }

        /// <summary>Triggered whenever the <seealso cref="Value"/> property has changed.</summary>
        public event EventHandler ValueChanged;

        #region Thumb images

        public static Image Thumb => ThumbValue.Value;

        public static Image ThumbGrey => ThumbGreyValue.Value;

        public static Image ThumbGreyHot => ThumbGreyHotValue.Value;

        public static Image ThumbGreyPressed => ThumbGreyPressedValue.Value;

        public static Image ThumbHot => ThumbHotValue.Value;

        public static Image ThumbPressed => ThumbPressedValue.Value;

        #endregion
        #region Track images

        public static Image TrackEdge => TrackEdgeValue.Value;

        public static Image TrackGreyEdge => TrackGreyEdgeValue.Value;

        public static Image TrackGreyMiddle => TrackGreyMiddleValue.Value;

        public static Image TrackMiddle => TrackMiddleValue.Value;

        #endregion
        #region Designer Properties

        /// <summary>
        /// This property is not applicable for this type.
        /// </summary>
        [Description("This property is not applicable for this type.")]
        public override Color BackColor
        {
            get => base.BackColor;
            set => base.BackColor = Color.Transparent; // We want this control to always have a transparent back color
        }

        /// <summary>
        /// This property is not applicable for this type.
        /// </summary>
        [Description("This property is not applicable for this type.")]
        public override Image BackgroundImage
        {
            get => null;
            set => base.BackgroundImage = null;
        }

        /// <summary>
        /// This property is not applicable for this type.
        /// </summary>
        [Description("This property is not applicable for this type.")]
        public override ImageLayout BackgroundImageLayout
        {
            get => base.BackgroundImageLayout;
            set { /* We aren't using background images so this doesn't matter*/ }
        }

        [Category("Appearance")]
        [DefaultValue(SliderColorScheme.Grey)]
        [Description("Changes the Silder's color scheme.")]
        public SliderColorScheme ColorScheme { get; set; }

        /// <summary>
        /// Gets or sets the max value. This is observable, but not necessarily intuitive; the slider needs to have a positive range
        /// in order to function properly. If the slider does not do what you expect, see if you perhaps need to reverse the upper/lower bounds.
        /// <see cref="Minimum"/>, <see cref="Maximum"/>
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(100)]
        [Description("The maximum value for the position of the slider on the track.")]
        public int Maximum { get; set; }

        /// <summary>
        /// Gets or sets the min value. This is observable, but not necessarily intuitive; the slider needs to have a positive range
        /// in order to function properly. If the slider does not do what you expect, see if you perhaps need to reverse the upper/lower bounds.
        /// <see cref="Maximum"/>, <see cref="Minimum"/>
        /// </summary>
        [Category("Behavior")]
        [Description("The minimum value for the position of the slider on the track.")]
        public int Minimum { get; set; }

        /// <summary>
        /// If enabled, allows returning to the <see cref="ResetValue"/> by pressing the spacebar.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Allows resetting the slider by pressing the space bar.")]
        public bool ResetEnabled { get; set; } = true;

        /// <summary>
        /// Pressing the spacebar when <see cref="ResetEnabled"/> is set and the slider has input focus
        /// "resets" the slider to this value.
        /// </summary>
        [Category("Behavior")]
        [Description(
            "Pressing the space bar when ResetEnabled is set and the slider has input focus \"resets\" the slider to this value.")]
        public int ResetValue { get; set; }


        [Browsable(false)]
        public bool ThumbClicked { get; private set; }

        /// <summary>
        /// Enables moving the slider with the left and right arrow
        /// keyboard keys.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("If enabled, allows moving the slider with the left and right arrow keyboard keys.")]
        public bool UsesArrowKeys { get; set; }

        /// <summary>
        /// The value of the slider within <see cref="Minimum"/> to <see cref="Maximum"/>.
        /// </summary>
        [Category("Behavior")]
        [Description("The position of the slider.")]
        public double Value
        {
            get => value;

            set
            {
                if (value < Minimum)
                {
                    value = Minimum;
                }
                else if (value > Maximum)
                {
                    value = Maximum;
                }

                this.value = value;
                UpdateThumbLocation();
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected SliderThumbState ThumbState
        {
            get => thumbState;

            set
            {
                thumbState = value;
                Invalidate();

                // Infinite nag loop starts here
                if (thumbState == SliderThumbState.Hot)
                {
                    CheckThumbstate();
                }
            }
        }
        #endregion
        #region Public Methods

        public override bool PreProcessMessage(ref Message msg)
        {
            var success = false;

            if (msg.Msg == WmKeydown)
            {
                var key = (Keys) msg.WParam.ToInt32();
                switch (key)
                {
                    // Adjust slider
                    case Keys.Left:
                        if (UsesArrowKeys)
                        {
                            if (Value > Minimum)
                            {
                                --Value;
                            }

                            success = true;
                        }
                        break;

                    case Keys.Right:
                        if (UsesArrowKeys)
                        {
                            if (Value < Maximum)
                            {
                                ++Value;
                            }

                            success = true;
                        }
                        break;

                    // Handle resetting
                    case Keys.Space:
                    {
                        if (ResetEnabled)
                        {
                            Value = ResetValue;
                            success = true;
                        }

                        break;
                    }
                }
            }

            return success || base.PreProcessMessage(ref msg);
        }

        public void SetRange(int minValue, int maxValue)
        {
            if (minValue > maxValue)
            {
                maxValue = minValue;
            }

            Minimum = minValue;

            Maximum = maxValue;
        }

        /// <summary>
        /// Unclicks the thumb if it was clicked.
        /// </summary>
        /// <param name="e">Ignored.</param>
        protected override void OnLeave(EventArgs e)
        {
            this.StopSliding();

            base.OnLeave(e);
        }

        /// <summary>
        /// Unclicks the thumb if it was clicked.
        /// </summary>
        /// <param name="e">Ignored.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            this.StopSliding();
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Calculates the new thumb position if the user clicked inside
        /// of the <see cref="trackRectangle"/>.
        /// </summary>
        /// <param name="e">The mouse click event parameters.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && this.tickSpace > 0)
            {
                int xValue = this.ValueFromXCoordinate(e);

                if (xValue < this.Minimum)
                {
                    xValue = this.Minimum;
                }

                if (xValue > this.Maximum)
                {
                    xValue = this.Maximum;
                }

                this.Value = xValue;
                ThumbClicked = true;
                ThumbState = SliderThumbState.Pressed;
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Gives input focus to the <see cref="Slider"/>, in the event it
        /// can be focused or selected.
        /// </summary>
        /// <param name="e">Handled in the base event.</param>
        protected override void OnMouseHover(EventArgs e)
        {
            if (FindForm() == Form.ActiveForm)
            {
                if (CanSelect)
                {
                    Select();
                }

                if (CanFocus)
                {
                    this.Focus();
                }
            }

            // Do the base stuff last
            base.OnMouseHover(e);
        }

        /// <summary>
        /// Calculates the new thumb position if the user clicked inside
        /// of the <see cref="trackRectangle"/>.
        /// </summary>
        /// <param name="e">The mouse click event parameters.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (ThumbClicked)
            {
                int xValue = ValueFromXCoordinate(e);

                if (xValue < Minimum)
                {
                    xValue = Minimum;
                }

                if (xValue > Maximum)
                {
                    xValue = Maximum;
                }

                Value = xValue;

                if (!thumbRectangle.Contains(e.Location))
                {
                    this.OnLostFocus(EventArgs.Empty);
                }
                else
                {
                    ThumbState = SliderThumbState.Pressed;
                }
            }
            else
            {
                // Just update the image, but do not permanently
                // switch, as we're not actually clicking
                ThumbState = thumbRectangle.Contains(e.Location)
                    ? SliderThumbState.Hot : SliderThumbState.Normal;
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (ThumbClicked)
            {
                if (e.Location.X > trackRectangle.X
                    && e.Location.X < trackRectangle.X + trackRectangle.Width - thumbRectangle.Width)
                {
                    ThumbClicked = false;
                    ThumbState = SliderThumbState.Hot;
                }
                else
                {
                    ThumbClicked = false;
                    ThumbState = SliderThumbState.Normal;
                }
            }

            base.OnMouseUp(e);
        }

        /// <summary>
        /// Draws the three necessary horizontal areas of the slider -- the
        /// background, the track, and the thumb.
        /// </summary>
        /// <param name="e">
        /// The passed <see cref="Graphics"/> instance paints on the control.
        /// </param>
        protected override void OnPaint(PaintEventArgs e)
        {
            /* Draw the track. */
            this.DrawHorizontalTrack(e);
            this.DrawVerticalThumb(e);
            // Do the basic thing last
            base.OnPaint(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            if (Width > 0)
            {
                SetBounds(Bounds.Left, Bounds.Top, Width, Height);
            }

            this.InitializeSlider();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Oh my god, oh my god oh my god I'm so sorry about this :(
        /// </summary>
        private async void CheckThumbstate()
        {
            try
            {
                while (ThumbState == SliderThumbState.Hot && thumbRectangle.Contains(PointToClient(MousePosition)))
                {
                    await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(1));
                }

                if (ThumbState == SliderThumbState.Hot)
                {
                    ThumbState = SliderThumbState.Normal;
                }
            }
            catch (ObjectDisposedException)
            { }
        }

        private void DrawHorizontalTrack(PaintEventArgs e)
        {
            e.Graphics.DrawImage(ColorScheme == SliderColorScheme.Sepia ? TrackEdge : TrackGreyEdge,
                trackRectangle.Left, trackRectangle.Top, 1, trackRectangle.Height);

            using var sliderBackground =
                new TextureBrush(ColorScheme == SliderColorScheme.Sepia ? TrackMiddle : TrackGreyMiddle, WrapMode.Tile);
            var middle = new Rectangle(
                trackRectangle.Left + 1,
                trackRectangle.Top,
                trackRectangle.Width - 2,
                trackRectangle.Height);
            e.Graphics.FillRectangle(sliderBackground, middle);

            e.Graphics.DrawImage(ColorScheme == SliderColorScheme.Sepia ? TrackEdge : TrackGreyEdge,
                trackRectangle.Left + trackRectangle.Width - 1, trackRectangle.Top, 1, trackRectangle.Height);
        }

        private void DrawVerticalThumb(PaintEventArgs e)
        {
            if (ColorScheme == SliderColorScheme.Sepia)
            {
                e.Graphics.DrawImage(ThumbState == SliderThumbState.Normal ? Thumb :
                    ThumbState == SliderThumbState.Hot ? ThumbHot : ThumbPressed,
                    new PointF(thumbRectangle.Left, thumbRectangle.Top - 1));
            }
            else
            {
                e.Graphics.DrawImage(ThumbState == SliderThumbState.Normal ? ThumbGrey :
                    ThumbState == SliderThumbState.Hot ? ThumbGreyHot : ThumbGreyPressed,
                    new PointF(thumbRectangle.Left, thumbRectangle.Top - 1));
            }
        }

        /// <summary>
        /// Sets up the basic stuff.
        /// </summary>
        private void Initialize()
        {
            SetStyle(
                 ControlStyles.UserPaint |
                 ControlStyles.SupportsTransparentBackColor |
                 ControlStyles.OptimizedDoubleBuffer,
                 true);

            this.BackColor = Color.Transparent;
            DoubleBuffered = true;

            ColorScheme = SliderColorScheme.Grey;
        }

        /// <summary>
        /// This is called in response to <see cref="OnSizeChanged"/>; since slider images are
        /// fixed, sizes will always be fixed, and so the slider's layout must adapt accordingly.
        /// </summary>
        private void InitializeSlider()
        {
            this.value = Math.Min(Math.Max(value, Minimum), Maximum);

            this.trackRectangle = new Rectangle(
                ClientRectangle.X + 4,
                (ClientRectangle.Height - TrackHeight) / 2,
                ClientRectangle.Width - 8,
                TrackHeight);

            // The length of one tick mark, based on the width of the track.
            tickSpace = (double) this.trackRectangle.Width / (Maximum - Minimum);

            // The thumb starts at the current value.
            this.thumbRectangle.Size = Thumb.Size;
            this.thumbRectangle.X = this.XCoordinateFromValue();
            this.thumbRectangle.Y = 2 + this.trackRectangle.Y - this.thumbRectangle.Size.Height / 2;
        }

        private void StopSliding()
        {
            if (ThumbClicked)
            {
                ThumbClicked = false;
                ThumbState = SliderThumbState.Normal;
            }
        }

        /// <summary>
        /// Adjusts the position of the thumb rectangle to match
        /// the current value.
        /// </summary>
        private void UpdateThumbLocation()
        {
            var x = this.XCoordinateFromValue();
            var xLower = trackRectangle.Left - thumbRectangle.Width / 2;
            var xUpper = trackRectangle.Left + trackRectangle.Width - thumbRectangle.Width / 2;

            if (x < xLower)
            {
                x = xLower;
            }
            if (x > xUpper)
            {
                x = xUpper;
            }

            thumbRectangle.X = x;
            Invalidate();
        }

        /// <summary>
        /// Converts a horizontal pixel value to the correct slider position.
        /// Position is calculated based on Min and Max values, and can thus
        /// assume distinct values  instead of arbitrary ones.
        /// </summary>
        /// <param name="mouseEventArgs">
        /// The location of the cursor (in the form of a
        /// <see cref="MouseEventArgs"/>).
        /// </param>
        /// <returns>
        /// The correct slider position in terms of Min and Max.
        /// </returns>
        private int ValueFromXCoordinate(MouseEventArgs mouseEventArgs)
            => trackRectangle.Width != 0
            ? (int) ((double) mouseEventArgs.Location.X / this.trackRectangle.Width * (Maximum - Minimum) + Minimum)
            : 0;

        /// <summary>
        /// Converts a <see cref="Value"/> (from <see cref="Minimum"/> to
        /// <see cref="Maximum"/>) into a pixel coordinate.
        /// </summary>
        /// <returns>
        /// The pixel representation of the location of <see cref="Value"/>
        /// on the track.
        /// </returns>
        private int XCoordinateFromValue()
            => (Maximum != Minimum && trackRectangle.Width != 0)
            ? (int) ((value - Minimum) / (Maximum - Minimum) * trackRectangle.Width)
            : 0;
        #endregion
    }
}
