// Stand-in for the ComponentOne WPF chart library (C1.WPF.C1Chart), a renderer that is not
// rebuilt here: it holds the series, axes and settings the app gives it, with only the members
// TordaRix calls, and draws nothing.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

[assembly: XmlnsDefinition("http://schemas.componentone.com/winfx/2006/xaml", "C1.WPF.C1Chart")]

namespace C1.WPF.C1Chart
{
    public enum ChartType { XYScatter, StackedStepArea }

    public class C1Chart : Control
    {
        public ChartData Data { get; } = new ChartData();
        public ChartView View { get; private set; } = new ChartView();
        public ChartType ChartType { get; set; }
        public int UpdateLevel { get; private set; }

        public void BeginUpdate() { UpdateLevel++; }
        public void EndUpdate() { if (UpdateLevel > 0) UpdateLevel--; }

        /// <summary>
        /// Drops the series and, when asked, the axis and view settings.
        /// </summary>
        public void Reset(bool clearView)
        {
            Data.Children.Clear();
            if (clearView) View = new ChartView();
        }
    }

    public class ChartData
    {
        public ObservableCollection<DataSeries> Children { get; } = new ObservableCollection<DataSeries>();
    }

    public class ChartView
    {
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public Thickness Margin { get; set; }
    }

    public class Axis
    {
        public double Min { get; set; }
        public double Max { get; set; }
        public bool AutoMin { get; set; } = true;
        public bool AutoMax { get; set; } = true;
        public bool Reversed { get; set; }
        public object Title { get; set; }
        public Brush MajorGridStroke { get; set; }
    }

    public class DataSeries
    {
        public string Label { get; set; }
        public DoubleCollection Values { get; set; }
        public Binding ValueBinding { get; set; }
        public IEnumerable ItemsSource { get; set; }
        public Brush ConnectionFill { get; set; }
        public double ConnectionStrokeThickness { get; set; }
        public object ToolTip { get; set; }
        public DataTemplate PointLabelTemplate { get; set; }

        /// <summary>
        /// Raised with the PlotElement as sender when a point's shape is drawn (never here, as
        /// nothing is drawn).
        /// </summary>
#pragma warning disable CS0067
        public event EventHandler PlotElementLoaded;
#pragma warning restore CS0067
    }

    public class XYDataSeries : DataSeries
    {
        public Binding XValueBinding { get; set; }
    }

    public class DataPoint
    {
        public DataSeries Series { get; set; }
        public int SeriesIndex { get; set; }
        public int PointIndex { get; set; }
    }

    public class PlotElement : Shape
    {
        public DataPoint DataPoint { get; set; }
        protected override Geometry DefiningGeometry { get { return Geometry.Empty; } }
    }
}
