// Stand-in for Steema TeeChart's series: the points, colour, pen and visibility are what the chart
// draws through ZedGraph.
using System;
using System.Drawing;
using Steema.TeeChart.Drawing;
using ZedGraph;

namespace Steema.TeeChart.Styles
{
    public enum ValueListOrder
    {
        None
    }

    public class ValueList
    {
        /// <summary>
        /// Never applied: points keep the order they were added in, whereas TeeChart's XValues
        /// default to ascending order and sort points as they are added.
        /// </summary>
        public ValueListOrder Order { get; set; }
    }

    /// <summary>One point of a series.</summary>
    public class SeriesXYPoint
    {
        internal SeriesXYPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
    }

    public class Series
    {
        private readonly ChartPen _linePen = new ChartPen();
        private readonly ValueList _xValues = new ValueList();
        private bool _visible = true;
        private Color _color;
        private double _minX, _maxX, _minY, _maxY;
        internal readonly PointPairList Points = new PointPairList();
        internal TChart Chart;

        /// <summary>
        /// Ignored here, since only the chart's AutoRepaint decides redrawing, unlike TeeChart,
        /// where a false series AutoRepaint stops redraws on Add.
        /// </summary>
        public bool AutoRepaint { get; set; }
        public ChartPen LinePen { get { return _linePen; } }
        public ValueList XValues { get { return _xValues; } }

        public Color Color
        {
            get { return _color; }
            set { _color = value; Changed(); }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; Changed(); }
        }

        public SeriesXYPoint this[int index]
        {
            get { return new SeriesXYPoint(Points[index].X, Points[index].Y); }
        }

        public void Add(double x, double y)
        {
            _minX = Points.Count == 0 ? x : Math.Min(_minX, x);
            _maxX = Points.Count == 0 ? x : Math.Max(_maxX, x);
            _minY = Points.Count == 0 ? y : Math.Min(_minY, y);
            _maxY = Points.Count == 0 ? y : Math.Max(_maxY, y);
            Points.Add(x, y);
            Changed();
        }

        /// <summary>The line keeps the series colour; the point's colour is not drawn.</summary>
        public void Add(double x, double y, Color color)
        {
            Add(x, y);
        }

        public void Clear()
        {
            Points.Clear();
            Changed();
        }

        /// <summary>The extremes are 0 while the series is empty.</summary>
        public double MinXValue() { return Points.Count == 0 ? 0 : _minX; }
        public double MaxXValue() { return Points.Count == 0 ? 0 : _maxX; }
        public double MinYValue() { return Points.Count == 0 ? 0 : _minY; }
        public double MaxYValue() { return Points.Count == 0 ? 0 : _maxY; }

        private void Changed()
        {
            if (Chart != null && Chart.AutoRepaint)
            {
                Chart.Invalidate();
            }
        }
    }

    /// <summary>A line series; created with a chart, it joins that chart's series.</summary>
    public class FastLine : Series
    {
        public FastLine(Chart chart)
        {
            chart.Owner.Series.Add(this);
        }
    }
}
