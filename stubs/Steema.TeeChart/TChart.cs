// Stand-in for Steema TeeChart's TChart control (not served by NuGet). ZedGraph draws the header,
// the bottom and left axes with their titles and grid, and the series. A left-button drag zooms
// (raising Zoomed), Zoom.Undo restores the axes (raising UndoneZoom), and the axes convert between
// pixels and values as drawn. Settings that only change the look (fonts, shadows, walls, 3D aspect,
// panel margins, panning button) are kept, not drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using ZedGraph;

namespace Steema.TeeChart
{
    public enum ZoomDirections
    {
        Horizontal,
        Vertical,
        Both
    }

    /// <summary>The chart that series are created in.</summary>
    public class Chart
    {
        internal Chart(TChart owner)
        {
            Owner = owner;
        }

        internal TChart Owner { get; private set; }
    }

    public class TChart : Control
    {
        private readonly GraphPane _pane = new GraphPane();
        private RectangleF _plotRect;
        private Point _dragStart;
        private Rectangle _dragRect;
        private bool _dragging, _dragged;

        public TChart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            AutoRepaint = true;
            Chart = new Chart(this);
            Series = new SeriesCollection(this);
            Axes = new Axes(this);
            Zoom = new Zoom(this);
            Aspect = new Aspect();
            Header = new Title();
            SubHeader = new Title();
            Footer = new Title();
            SubFooter = new Title();
            Legend = new Legend();
            Panel = new ChartPanel();
            Panning = new Panning();
            Walls = new Walls();
            _pane.IsFontsScaled = false;
            _pane.Border.IsVisible = false;
            _pane.Title.FontSpec.Size = 12;
            _pane.XAxis.Title.FontSpec.Size = 10;
            _pane.YAxis.Title.FontSpec.Size = 10;
            _pane.XAxis.Scale.FontSpec.Size = 9;
            _pane.YAxis.Scale.FontSpec.Size = 9;
        }

        public event EventHandler Zoomed;
        public event EventHandler UndoneZoom;

        /// <summary>While false, changes to the chart do not redraw it; Refresh still does.</summary>
        public bool AutoRepaint { get; set; }

        public Chart Chart { get; private set; }
        public SeriesCollection Series { get; private set; }
        public Axes Axes { get; private set; }
        public Zoom Zoom { get; private set; }
        public Title Header { get; private set; }
        public Legend Legend { get; private set; }
        public Aspect Aspect { get; private set; }
        public Title SubHeader { get; private set; }
        public Title Footer { get; private set; }
        public Title SubFooter { get; private set; }
        public ChartPanel Panel { get; private set; }
        public Panning Panning { get; private set; }
        public Walls Walls { get; private set; }

        /// <summary>The area inside the axes, in pixels, as last drawn.</summary>
        internal RectangleF PlotRect
        {
            get
            {
                if (_plotRect.IsEmpty)
                {
                    using (Bitmap bitmap = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        Render(graphics);
                    }
                }
                return _plotRect;
            }
        }

        internal void Changed()
        {
            if (AutoRepaint)
            {
                Invalidate();
            }
        }

        internal void OnZoomed()
        {
            if (Zoomed != null)
            {
                Zoomed(this, EventArgs.Empty);
            }
        }

        internal void OnUndoneZoom()
        {
            if (UndoneZoom != null)
            {
                UndoneZoom(this, EventArgs.Empty);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Render(e.Graphics);
            if (_dragging)
            {
                using (Pen pen = new Pen(Color.Black) { DashStyle = DashStyle.Dot })
                {
                    e.Graphics.DrawRectangle(pen, _dragRect);
                }
            }
            base.OnPaint(e);
        }

        private void Render(Graphics graphics)
        {
            _pane.Rect = new RectangleF(0, 0, Math.Max(Width, 1), Math.Max(Height, 1));
            _pane.Title.Text = Header.Text;
            _pane.Title.IsVisible = Header.Visible;
            _pane.Legend.IsVisible = Legend.Visible;
            Axes.Bottom.Apply(_pane.XAxis);
            Axes.Left.Apply(_pane.YAxis);
            _pane.CurveList.Clear();
            foreach (Series series in Series)
            {
                // A series whose Color was never set is drawn black, since Color.Empty is all
                // zeros and only the alpha is added; TeeChart gives each new series its own
                // palette colour.
                LineItem curve = _pane.AddCurve(null, series.Points, Color.FromArgb(255 * (100 - series.LinePen.Transparency) / 100, series.Color), SymbolType.None);
                curve.Line.Width = series.LinePen.Width;
                curve.Line.Style = series.LinePen.Style;
                curve.IsVisible = series.Visible;
                // With every label hidden, the legend lists nothing even while Legend.Visible is
                // true, whereas TeeChart's legend lists the series or their values.
                curve.Label.IsVisible = false;
            }
            _pane.AxisChange(graphics);
            _pane.Draw(graphics);
            _plotRect = _pane.Chart.Rect;
        }

        /// <summary>
        /// Mono's Control.DrawToBitmap paints the control alone, without its children; so that the
        /// image of an ancestor (the image menu items draw the chart's SplitContainer) shows the chart,
        /// under Mono the chart also draws itself where an ancestor paints, under its own window.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (Type.GetType("Mono.Runtime") == null)
            {
                return;
            }
            for (Control ancestor = Parent; ancestor != null; ancestor = ancestor.Parent)
            {
                ancestor.Paint -= PaintInAncestor;
                ancestor.Paint += PaintInAncestor;
            }
        }

        private void PaintInAncestor(object sender, PaintEventArgs e)
        {
            Point offset = ((Control)sender).PointToClient(PointToScreen(Point.Empty));
            GraphicsState state = e.Graphics.Save();
            e.Graphics.TranslateTransform(offset.X, offset.Y);
            e.Graphics.IntersectClip(new Rectangle(0, 0, Width, Height));
            Render(e.Graphics);
            e.Graphics.Restore(state);
        }

        private bool IsDragZoom
        {
            get { return _dragging && _dragRect.Width > 3 && _dragRect.Height > 3; }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _dragged = false;
            if (e.Button == MouseButtons.Left && Zoom.Allow)
            {
                _dragStart = e.Location;
                _dragRect = Rectangle.Empty;
                _dragging = true;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_dragging)
            {
                // The rectangle is normalized, so a drag toward the top left zooms too, whereas
                // TeeChart undoes the zoom on such a drag.
                _dragRect = Rectangle.FromLTRB(Math.Min(_dragStart.X, e.X), Math.Min(_dragStart.Y, e.Y), Math.Max(_dragStart.X, e.X), Math.Max(_dragStart.Y, e.Y));
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_dragging)
            {
                _dragged = IsDragZoom;
                _dragging = false;
                if (_dragged)
                {
                    Zoom.ZoomRect(_dragRect);
                }
                Invalidate();
            }
            base.OnMouseUp(e);
        }

        /// <summary>The end of a drag zoom is not a click.</summary>
        protected override void OnClick(EventArgs e)
        {
            if (!IsDragZoom && !_dragged)
            {
                base.OnClick(e);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (!IsDragZoom && !_dragged)
            {
                base.OnMouseClick(e);
            }
        }
    }

    public class SeriesCollection : IEnumerable<Series>
    {
        private readonly TChart _chart;
        private readonly List<Series> _series = new List<Series>();

        internal SeriesCollection(TChart chart)
        {
            _chart = chart;
        }

        public Series this[int index]
        {
            get { return _series[index]; }
        }

        /// <summary>A series already in the chart keeps its place.</summary>
        public void Add(Series series)
        {
            if (!_series.Contains(series))
            {
                series.Chart = _chart;
                _series.Add(series);
                _chart.Changed();
            }
        }

        public IEnumerator<Series> GetEnumerator()
        {
            return _series.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Axes
    {
        internal Axes(TChart chart)
        {
            Left = new Axis(chart, false);
            Right = new Axis(chart, false);
            Top = new Axis(chart, true);
            Bottom = new Axis(chart, true);
            Depth = new Axis(chart, false);
            DepthTop = new Axis(chart, true);
        }

        public Axis Left { get; private set; }
        public Axis Right { get; private set; }
        public Axis Top { get; private set; }
        public Axis Bottom { get; private set; }
        public Axis Depth { get; private set; }
        public Axis DepthTop { get; private set; }
    }

    public class Axis
    {
        private readonly TChart _chart;
        private readonly bool _horizontal;
        private bool _automatic = true;
        private double _minimum, _maximum;

        internal Axis(TChart chart, bool horizontal)
        {
            _chart = chart;
            _horizontal = horizontal;
            Grid = new ChartPen { Color = Color.Gray };
            MinorGrid = new ChartPen();
            Ticks = new ChartPen();
            TicksInner = new ChartPen();
            AxisPen = new ChartPen();
            Labels = new AxisLabels();
            Title = new Title();
        }

        public ChartPen Grid { get; private set; }
        public ChartPen MinorGrid { get; private set; }
        public ChartPen Ticks { get; private set; }
        public ChartPen TicksInner { get; private set; }
        public ChartPen AxisPen { get; private set; }
        public AxisLabels Labels { get; private set; }
        public Title Title { get; private set; }

        /// <summary>An automatic axis spans the visible series' values.</summary>
        public bool Automatic
        {
            get { return _automatic; }
            set { _automatic = value; _chart.Changed(); }
        }

        public double Minimum
        {
            get { return _automatic ? Extreme(s => _horizontal ? s.MinXValue() : s.MinYValue(), Enumerable.Min) : _minimum; }
            set { _minimum = value; _chart.Changed(); }
        }

        public double Maximum
        {
            get { return _automatic ? Extreme(s => _horizontal ? s.MaxXValue() : s.MaxYValue(), Enumerable.Max) : _maximum; }
            set { _maximum = value; _chart.Changed(); }
        }

        /// <summary>Value at a pixel of the chart.</summary>
        public double CalcPosPoint(int position)
        {
            double min, max;
            Range(out min, out max);
            RectangleF plot = _chart.PlotRect;
            return _horizontal
                ? min + (position - plot.Left) * (max - min) / plot.Width
                : max - (position - plot.Top) * (max - min) / plot.Height;
        }

        /// <summary>Horizontal pixel of a value.</summary>
        public int CalcXPosValue(double value)
        {
            double min, max;
            Range(out min, out max);
            RectangleF plot = _chart.PlotRect;
            return (int)Math.Round(plot.Left + (value - min) * plot.Width / (max - min));
        }

        /// <summary>Vertical pixel of a value.</summary>
        public int CalcYPosValue(double value)
        {
            double min, max;
            Range(out min, out max);
            RectangleF plot = _chart.PlotRect;
            return (int)Math.Round(plot.Top + (max - value) * plot.Height / (max - min));
        }

        internal Tuple<bool, double, double> State
        {
            get { return Tuple.Create(_automatic, _minimum, _maximum); }
            set { _automatic = value.Item1; _minimum = value.Item2; _maximum = value.Item3; }
        }

        internal void SetRange(double minimum, double maximum)
        {
            _automatic = false;
            _minimum = minimum;
            _maximum = maximum;
        }

        internal void Apply(ZedGraph.Axis axis)
        {
            double min, max;
            Range(out min, out max);
            axis.Scale.Min = min;
            axis.Scale.Max = max;
            axis.Title.Text = Title.Text;
            axis.Title.IsVisible = Title.Text.Length > 0;
            axis.MajorGrid.IsVisible = Grid.Visible;
            axis.MajorGrid.Color = Color.FromArgb(255 * (100 - Grid.Transparency) / 100, Grid.Color);
            axis.MajorGrid.DashOff = Grid.Style == DashStyle.Solid ? 0 : 4;
        }

        /// <summary>The range drawn: an empty range is widened by 1 on each side.</summary>
        private void Range(out double min, out double max)
        {
            min = Minimum;
            max = Maximum;
            if (max - min < 1e-12)
            {
                min -= 1;
                max += 1;
            }
        }

        private double Extreme(Func<Series, double> value, Func<IEnumerable<double>, double> pick)
        {
            double[] values = _chart.Series.Where(s => s.Visible && s.Points.Count > 0).Select(value).ToArray();
            return values.Length == 0 ? 0 : pick(values);
        }
    }

    public class Zoom
    {
        private readonly TChart _chart;
        private Tuple<bool, double, double> _bottom, _left;

        internal Zoom(TChart chart)
        {
            _chart = chart;
            Direction = ZoomDirections.Both;
        }

        /// <summary>
        /// False until set here, whereas TeeChart allows zooming by default.
        /// </summary>
        public bool Allow { get; set; }
        public ZoomDirections Direction { get; set; }
        public bool Zoomed { get; private set; }

        /// <summary>Zooms on a rectangle of the chart, in pixels.</summary>
        public void ZoomRect(Rectangle rect)
        {
            Axis bottom = _chart.Axes.Bottom, left = _chart.Axes.Left;
            double x1 = bottom.CalcPosPoint(Math.Min(rect.Left, rect.Right)), x2 = bottom.CalcPosPoint(Math.Max(rect.Left, rect.Right));
            double y1 = left.CalcPosPoint(Math.Max(rect.Top, rect.Bottom)), y2 = left.CalcPosPoint(Math.Min(rect.Top, rect.Bottom));
            if (!Zoomed)
            {
                _bottom = bottom.State;
                _left = left.State;
            }
            if (Direction != ZoomDirections.Vertical)
            {
                bottom.SetRange(x1, x2);
            }
            if (Direction != ZoomDirections.Horizontal)
            {
                left.SetRange(y1, y2);
            }
            Zoomed = true;
            _chart.Changed();
            _chart.OnZoomed();
        }

        /// <summary>Gives the axes back the ranges they had before the first zoom.</summary>
        public void Undo()
        {
            if (Zoomed)
            {
                _chart.Axes.Bottom.State = _bottom;
                _chart.Axes.Left.State = _left;
                Zoomed = false;
                _chart.Changed();
            }
            _chart.OnUndoneZoom();
        }
    }

    public class Title
    {
        private string[] _lines = new string[0];

        public Title()
        {
            Visible = true;
            Font = new ChartFont();
            Shadow = new Shadow();
            Brush = new ChartBrush();
            Pen = new ChartPen();
        }

        public bool Visible { get; set; }
        public ChartFont Font { get; private set; }
        public Shadow Shadow { get; private set; }
        public ChartBrush Brush { get; private set; }
        public ChartPen Pen { get; private set; }

        public string[] Lines
        {
            get { return _lines; }
            set { _lines = value ?? new string[0]; }
        }

        public string Text
        {
            get { return string.Join("\n", _lines); }
            set { _lines = new[] { value }; }
        }
    }

    public class Legend
    {
        public Legend()
        {
            Visible = true;
            Font = new ChartFont();
            Title = new Title();
        }

        public bool Visible { get; set; }
        public ChartFont Font { get; private set; }
        public Title Title { get; private set; }
    }

    public class AxisLabels
    {
        public AxisLabels()
        {
            Visible = true;
            Font = new ChartFont();
            Shadow = new Shadow();
        }

        public bool Visible { get; set; }
        public int CustomSize { get; set; }
        public bool RoundFirstLabel { get; set; }
        public ChartFont Font { get; private set; }
        public Shadow Shadow { get; private set; }
    }

    public class Aspect
    {
        public bool View3D { get; set; }
        public double ElevationFloat { get; set; }
        public double RotationFloat { get; set; }
        public SmoothingMode SmoothingMode { get; set; }
        public TextRenderingHint TextRenderingHint { get; set; }
    }

    public class ChartPanel
    {
        private readonly Shadow _shadow = new Shadow();

        public double MarginLeft { get; set; }
        public double MarginTop { get; set; }
        public double MarginRight { get; set; }
        public double MarginBottom { get; set; }
        public Shadow Shadow { get { return _shadow; } }
    }

    public class Panning
    {
        public MouseButtons MouseButton { get; set; }
    }

    public class Wall
    {
        private readonly Shadow _shadow = new Shadow();

        public bool AutoHide { get; set; }
        public Shadow Shadow { get { return _shadow; } }
    }

    public class Walls
    {
        private readonly Wall _back = new Wall(), _bottom = new Wall(), _left = new Wall(), _right = new Wall();

        public Wall Back { get { return _back; } }
        public Wall Bottom { get { return _bottom; } }
        public Wall Left { get { return _left; } }
        public Wall Right { get { return _right; } }
    }
}
