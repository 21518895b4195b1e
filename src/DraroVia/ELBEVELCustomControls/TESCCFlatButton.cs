/*
 * Draws an owner-painted button whose background image switches with the mouse state and whose
 * text is laid over that image. Mouse handlers change the current state and invalidate the
 * control. The Paint handler then stretches that state's image across the whole control. It places
 * the text either at a fixed location or centered with an adjustable offset.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace DraroVia.ELBEVELCustomControls
{
    internal class TESCCFlatButton : Control
    {
        enum ETESButtonState
        {
            None = 0,
            Normal = 1,
            Pressed,
            Hover,
            Max
        }

        [Category("CustomButton")] [DisplayName("NormalImage")]
        public Image _normalImage { get; set; }

        [Category("CustomButton")] [DisplayName("PressedImage")]
        public Image _pressedImage { get; set; }

        [Category("CustomButton")] [DisplayName("HoverImage")]
        public Image _hoverImage { get; set; }

        /// <summary>
        /// The default of (-1, -1) means no fixed location. Setting either coordinate to zero or
        /// more switches painting to this location and ignores TextPosBias.
        /// </summary>
        [Category("CustomButton")] [DisplayName("CustomTextLocation")]
        public Point _customTextLocation { get; set; } = new Point(-1, -1);

        [Category("CustomButton")]
        public Point TextPosBias
        {
            get { return this._textPosBias; }

            set
            {
                this._textPosBias = value;
                // Refresh repaints at once so a new offset shows immediately, whereas changed
                // images only appear at the next repaint.
                this.Refresh();
            }
        }

        private ETESButtonState _currentButtonState = ETESButtonState.Normal;
        private Point _textPosBias = new Point(0, 0);

        /// <summary>
        /// Defaults to the hand cursor so the control reads as clickable.
        /// </summary>
        public override Cursor Cursor { get; set; } = Cursors.Hand;

        public TESCCFlatButton()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // Painting hooks the Paint event, which the base OnPaint raises, rather than
            // overriding OnPaint.
            this.Paint += OnEvent_Paint;
        }

        private void OnEvent_Paint(object sender, PaintEventArgs e)
        {
            var backgroundRect = new Rectangle(0, 0, this.Width, this.Height);
            using var foreBrush = new SolidBrush(this.ForeColor);
            e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

            // A state whose image is null draws nothing here, leaving only the background and the
            // text.
            switch (this._currentButtonState)
            {
                case ETESButtonState.Normal:
                {
                    if (this._normalImage != null)
                        e.Graphics.DrawImage(this._normalImage, 0, 0, backgroundRect.Width, backgroundRect.Height);
                }
                    break;

                case ETESButtonState.Pressed:
                {
                    if (this._pressedImage != null)
                        e.Graphics.DrawImage(this._pressedImage, 0, 0, backgroundRect.Width, backgroundRect.Height);
                }
                    break;

                case ETESButtonState.Hover:
                {
                    if (this._hoverImage != null)
                        e.Graphics.DrawImage(this._hoverImage, 0, 0, backgroundRect.Width, backgroundRect.Height);
                }
                    break;

                default:
                    break;
            }

            if (this._customTextLocation.X >= 0 || this._customTextLocation.Y >= 0)
            {
                e.Graphics.DrawString(this.Text, this.Font, foreBrush,
                    this._customTextLocation.X, this._customTextLocation.Y);
                return;
            }

            var drawStringArea = e.Graphics.MeasureString(this.Text, this.Font);

            // The cast applies before the division, so positions are whole pixels. Example: width
            // 100 with text measuring 41.5 gives (int)58.5 = 58, halved to 29, and a bias X of 5
            // moves it to 34.
            var drawPositionX = (int)(backgroundRect.Width - drawStringArea.Width) / 2;
            var drawPositionY = (int)(backgroundRect.Height - drawStringArea.Height) / 2;

            drawPositionX += this._textPosBias.X;
            drawPositionY += this._textPosBias.Y;

            e.Graphics.DrawString(this.Text, this.Font, foreBrush, drawPositionX, drawPositionY);
        }

        /// <summary>
        /// Records whether the pointer is inside the control. Releasing the button then returns to
        /// Hover while still inside, and to Normal after the pointer has left.
        /// </summary>
        private bool _isKeepHoverState = false;
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _currentButtonState = ETESButtonState.Pressed;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _currentButtonState = _isKeepHoverState ? ETESButtonState.Hover : ETESButtonState.Normal;
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            _currentButtonState = ETESButtonState.Hover;
            _isKeepHoverState = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _currentButtonState = ETESButtonState.Normal;
            _isKeepHoverState = false;
            Invalidate();
        }
    }
}
