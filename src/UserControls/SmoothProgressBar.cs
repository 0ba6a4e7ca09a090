using System.Drawing;
using System.Windows.Forms;

namespace Elroto.Tools.SystemCheck.UserControls
{
    /// <summary>
    /// A flat progress bar: the part of the width that Value takes between Minimum and Maximum is
    /// painted in ProgressBarColor over the BackColor.
    /// </summary>
    public class SmoothProgressBar : Control
    {
        private int _value;

        public SmoothProgressBar()
        {
            Maximum = 100;
            ProgressBarColor = Color.DodgerBlue;
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public int Minimum { get; set; }
        public int Maximum { get; set; }
        public Color ProgressBarColor { get; set; }

        public int Value
        {
            get { return _value; }
            set
            {
                _value = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            int width = ClientSize.Width * (Value - Minimum) / (Maximum - Minimum);
            using (var brush = new SolidBrush(ProgressBarColor))
            {
                e.Graphics.FillRectangle(brush, 0, 0, width, ClientSize.Height);
            }
        }
    }
}
