/*
 * Draws a flat progress bar by painting itself. Each paint fills the whole client area in
 * OuterProgressColor. It then fills a strip from the left edge in InnerProgressColor, whose width
 * is CurrentValue's share of the Minimum to Maximum range.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DraroVia.ELBEVELUtilities;

namespace IxvaNia.Classes.UserControls
{
    /// <summary>
    /// Flat progress bar: the whole bar in OuterProgressColor, the filled share in InnerProgressColor.
    /// </summary>
    public class TESUCProgressBar : UserControl
    {
        private int _currentValue;

        [Category("CustomProgressBar")] public int CurrentValue
        {
            get { return _currentValue; }
            set
            {
                _currentValue = value;
                Invalidate();
            }
        }

        [Category("CustomProgressBar")] public int MinimumValue { get; set; }
        [Category("CustomProgressBar")] public int MaximumValue { get; set; } = 100;
        [Category("CustomProgressBar")] public Color InnerProgressColor { get; set; } = Color.Orange;
        [Category("CustomProgressBar")] public Color OuterProgressColor { get; set; } = Color.Gray;

        public TESUCProgressBar()
        {
            // UserPaint leaves all drawing to OnPaint, and AllPaintingInWmPaint with
            // OptimizedDoubleBuffer draws each frame off-screen to avoid flicker.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// Use this after changing the range or colors, because only CurrentValue's setter
        /// invalidates; Update then repaints at once.
        /// </summary>
        public void UpdateProgressValue()
        {
            Invalidate();
            Update();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var outerBrush = new SolidBrush(OuterProgressColor))
                e.Graphics.FillRectangle(outerBrush, ClientRectangle);

            var range = MaximumValue - MinimumValue;
            // A zero or negative range would divide by zero or invert the fill, so only the outer
            // color is drawn.
            if (range <= 0)
                return;

            // Example: Min 0, Max 100, Current 62 on a 370-pixel bar gives a share of 0.62 and a
            // fill 229.4 pixels wide.
            var share = ((float)(CurrentValue - MinimumValue) / range).Clamp(0f, 1f);
            using (var innerBrush = new SolidBrush(InnerProgressColor))
                e.Graphics.FillRectangle(innerBrush, 0, 0, Width * share, Height);
        }
    }
}
