// Stand-in for Steema TeeChart's drawing settings. The line pen's width, style and transparency and
// the grid pen's colour, style and visibility are drawn; the other settings are kept, not drawn.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Steema.TeeChart.Drawing
{
    public class ChartPen
    {
        public ChartPen()
        {
            Visible = true;
            Width = 1;
            Color = Color.Black;
        }

        public bool Visible { get; set; }
        public int Width { get; set; }
        public Color Color { get; set; }
        public DashStyle Style { get; set; }
        /// <summary>0 (opaque) to 100 (invisible).</summary>
        public int Transparency { get; set; }
        public double ZPosition { get; set; }
    }

    public class ChartBrush
    {
        public Color Color { get; set; }
    }

    public class Shadow
    {
        public bool Visible { get; set; }
    }

    public class ChartFont
    {
        private readonly ChartBrush _brush = new ChartBrush();
        private readonly Shadow _shadow = new Shadow();

        public bool Bold { get; set; }
        public int Size { get; set; }
        public float SizeFloat { get; set; }
        public GraphicsUnit Unit { get; set; }
        public ChartBrush Brush { get { return _brush; } }
        public Shadow Shadow { get { return _shadow; } }
    }
}
