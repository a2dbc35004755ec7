// Stand-in for the maker's common controls library, which cannot be had: a painted title bar that
// flips its expand state on click, and a helper that disposes a control collection.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CALRIRIX.CommonControls
{
    /// <summary>
    /// A control that paints its borders.
    /// </summary>
    public class BaseControl : Control
    {
        public enum EBorders
        {
            NONE,
            ALL,
            LEFT_RIGHT_BOTTOM
        }

        public enum EBordersSpecific
        {
            All
        }

        public BaseControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public Color BorderColor { get; set; }

        public uint BorderThickness { get; set; }

        public EBorders BordersToPaint { get; set; }

        public EBordersSpecific SpecificBordersToPaint { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (BordersToPaint == EBorders.NONE || BorderThickness == 0) return;

            using (Pen pen = new Pen(BorderColor, BorderThickness))
            {
                int right = Width - 1;
                int bottom = Height - 1;
                if (BordersToPaint == EBorders.ALL)
                {
                    e.Graphics.DrawLine(pen, 0, 0, right, 0);
                }
                e.Graphics.DrawLine(pen, 0, 0, 0, bottom);
                e.Graphics.DrawLine(pen, right, 0, right, bottom);
                e.Graphics.DrawLine(pen, 0, bottom, right, bottom);
            }
        }
    }

    public class SectionClickedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A section's title bar: a gradient top half, a plain bottom half, an image next to the title
    /// and a centred second title. A click flips the expand state when expansion is allowed.
    /// </summary>
    public class SectionControl : BaseControl
    {
        public enum State
        {
            Expanded,
            Contracted
        }

        public enum ETitleImagePlacement
        {
            NEXT_TO_TITLE
        }

        public event EventHandler<SectionClickedEventArgs> ExpansionChanged;

        public string Title { get; set; }

        public string TitleCenter { get; set; }

        public Color TitleCenterColor { get; set; }

        public Color TitleColour { get; set; }

        public Font TitleFont { get; set; }

        public Image TitleImage { get; set; }

        public ETitleImagePlacement TitleImagePlacement { get; set; }

        public State ExpandState { get; set; }

        public bool ExpansionAllowed { get; set; }

        public bool HighlightEnabled { get; set; }

        public bool ShowArrow { get; set; }

        public Color ColourOfTopHalfTopGradient { get; set; }

        public Color ColourOfTopHalfBottomGradient { get; set; }

        public Color ColourOfBottomHalf { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int half = Height / 2;
            if (half > 0)
            {
                Rectangle top = new Rectangle(0, 0, Width, half);
                using (LinearGradientBrush brush = new LinearGradientBrush(top, ColourOfTopHalfTopGradient, ColourOfTopHalfBottomGradient, LinearGradientMode.Vertical))
                {
                    g.FillRectangle(brush, top);
                }
            }
            using (SolidBrush brush = new SolidBrush(ColourOfBottomHalf))
            {
                g.FillRectangle(brush, 0, half, Width, Height - half);
            }

            int x = 4;
            if (TitleImage != null)
            {
                g.DrawImage(TitleImage, x, (Height - TitleImage.Height) / 2, TitleImage.Width, TitleImage.Height);
                x += TitleImage.Width + 4;
            }

            Font font = TitleFont ?? Font;
            using (StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center })
            {
                using (SolidBrush brush = new SolidBrush(TitleColour))
                {
                    g.DrawString(Title, font, brush, new RectangleF(x, 0, Width - x, Height), format);
                }
                format.Alignment = StringAlignment.Center;
                using (SolidBrush brush = new SolidBrush(TitleCenterColor))
                {
                    g.DrawString(TitleCenter, font, brush, new RectangleF(0, 0, Width, Height), format);
                }
            }

            base.OnPaint(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (!ExpansionAllowed) return;

            ExpandState = ExpandState == State.Expanded ? State.Contracted : State.Expanded;
            Invalidate();
            EventHandler<SectionClickedEventArgs> handler = ExpansionChanged;
            if (handler != null)
            {
                handler(this, new SectionClickedEventArgs());
            }
        }
    }
}

namespace CALRIRIX.CommonControls.Utils
{
    public static class DisposeHelper
    {
        /// <summary>
        /// Disposes every control in the collection; each one leaves the collection as it goes.
        /// </summary>
        public static void DisposeControls(Control.ControlCollection controls)
        {
            Control[] all = new Control[controls.Count];
            controls.CopyTo(all, 0);
            foreach (Control control in all)
            {
                control.Dispose();
            }
        }
    }
}
