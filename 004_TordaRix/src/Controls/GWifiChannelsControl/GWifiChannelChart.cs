/*
 * Turns one access point's channel and signal into a five-point arc held in an XYDataSeries for a
 * C1 chart. The series is bound to an ObservableCollection, so each Update that refills the
 * collection redraws that arc in place. Each new instance takes the next fill colour from a shared
 * static palette through the static color_idx. A static map of the plot elements loaded before,
 * keyed by series and point position, lets each newly loaded element animate from its old height
 * to its new one, or from zero the first time. ClearAnimation empties that map so the next load
 * grows every arc from zero.
 */
using TordaRix.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;

using C1.WPF;
using C1.WPF.C1Chart;

using TordaRix.Controls.BriveriaRouterControl;

namespace TordaRix.Controls.GWifiChannelsControl
{
    public class GWifiChannelChart
    {
        /// <summary>
        /// Offsets for the five arc points. For channel 6 and signal 50, X runs 5, 5.5, 6, 6.5, 7
        /// and Y runs 0, 35.4, 50, 35.4, 0, so a stronger signal gives an arc that is both taller
        /// and wider, up to two channels either side at 100.
        /// </summary>
        private static double[,] arc_points = new double[,] { { -2, 0 }, { -1, Math.Cos(Math.PI / 4) }, { 0, 1 }, { 1, Math.Cos(Math.PI / 4) }, { 2, 0 } };//x=channel,y=signal

        /// <summary>
        /// Alpha of 40 out of 255 keeps the fills translucent, so overlapping arcs stay visible
        /// through each other.
        /// </summary>
        private const int ALPHA = 40;
        /// <summary>
        /// Palette of 19 colours; the index wraps with a modulo, so the twentieth series reuses the
        /// first colour.
        /// </summary>
        private static Color[] colors = new Color[] {
            Color.FromArgb(ALPHA, 255, 0, 0),
            Color.FromArgb(ALPHA, 0, 255, 0),
            Color.FromArgb(ALPHA, 0, 0, 255),
            Color.FromArgb(ALPHA, 75, 0, 145),
            Color.FromArgb(ALPHA, 247, 80, 0),
            Color.FromArgb(ALPHA, 51, 102, 102),
            Color.FromArgb(ALPHA, 254, 228, 59),
            Color.FromArgb(ALPHA, 0, 0, 255),
            Color.FromArgb(ALPHA, 95, 0, 85),
            Color.FromArgb(ALPHA, 120, 0, 255),
            Color.FromArgb(ALPHA, 255, 186, 0),
            Color.FromArgb(ALPHA, 236, 0, 140),
            Color.FromArgb(ALPHA, 0, 138, 255),
            Color.FromArgb(ALPHA, 255, 108, 0),
            Color.FromArgb(ALPHA, 0, 255, 255),
            Color.FromArgb(ALPHA, 186, 255, 0),
            Color.FromArgb(ALPHA, 238, 255, 178),
            Color.FromArgb(ALPHA, 57, 181, 74),
            Color.FromArgb(ALPHA, 234, 178, 255)
        };
        /// <summary>
        /// Shared by all instances and advanced once per constructed chart; GWifiChannels sets it
        /// back to 0 so a redrawn set starts again from the first colour.
        /// </summary>
        public static int color_idx = 0;
        private double channel;
        private double signal;
        private string ssid = "";

        /// <summary>
        /// Point is a struct, so setting point_list[i].X changes the array element in place, and
        /// Add stores a copy of it in the collection.
        /// </summary>
        private Point[] point_list = new Point[5];
        private ObservableCollection<Point> point_collection = new ObservableCollection<Point>();

        private XYDataSeries ds = new XYDataSeries();

        public GWifiChannelChart(double channel, double signal, string ssid, string bssid)
        {
            Update(channel, signal, ssid);

            // Label is the channel right-aligned in two characters inside brackets, two spaces,
            // then the SSID cut to 16 characters plus "...". Channel 6 with SSID "HomeNet" gives
            // "[ 6]  HomeNet". WiFiDataPointVisibilityConverter relies on the "]  " part of this
            // layout.
            ds.Label = string.Format("[{0,2}]  ", channel)+ (ssid.Length > 16 ? ssid.Substring(0, 16) + "..." : ssid);

            ds.XValueBinding = new Binding("X");
            ds.ValueBinding = new Binding("Y");
            ds.ItemsSource = point_collection;
            // The colour is picked only here, so an arc keeps its colour across Updates.
            ds.ConnectionFill = new SolidColorBrush(colors[color_idx++ % colors.Length]);

            ds.PlotElementLoaded += ds_PlotElementLoaded;
        }
        public void Update(double channel, double signal, string ssid)
        {
            this.channel = channel;
            this.signal = signal;
            this.ssid = ssid;

            ds.Label = string.Format("[{0,2}]  ", channel) + (ssid.Length > 16 ? ssid.Substring(0, 16) + "..." : ssid);

            // Clearing and re-adding all five points raises collection change notifications, which
            // is what makes the bound series redraw.
            point_collection.Clear();
            for (int i = 0; i < point_list.Length; i++)
            {
                point_list[i].X = channel + arc_points[i, 0] * signal / 100;
                point_list[i].Y = signal * arc_points[i, 1];
                point_collection.Add(point_list[i]);
            }
        }
        public XYDataSeries DataSeries
        {
            get
            {
                return ds;
            }
        }

        /// <summary>
        /// Static and shared by all instances, keyed by series index and point index rather than by
        /// network. A newly loaded element is therefore compared with whichever element last sat at
        /// that position in the chart.
        /// </summary>
        private static Dictionary<string, C1.WPF.C1Chart.PlotElement> previous_elements = new Dictionary<string, PlotElement>();
        private void ds_PlotElementLoaded(object sender, EventArgs e)
        {
            C1.WPF.C1Chart.PlotElement chart_element = (C1.WPF.C1Chart.PlotElement)sender;
            // For example, the third point of the fourth series gives the key "s3p2".
            string chart_element_key = string.Format("s{0}p{1}", chart_element.DataPoint.SeriesIndex, chart_element.DataPoint.PointIndex);

            if (previous_elements.ContainsKey(chart_element_key))
            {
                var previous_rect = previous_elements[chart_element_key].RenderedGeometry.Bounds;
                var rect = chart_element.RenderedGeometry.Bounds;
                // When the bounds are unchanged, no transform is set and the element is drawn as
                // is.
                if (previous_rect != rect)
                {
                    // Starts the element at its old height and then animates it to full size. An
                    // old height of 40 and a new height of 80 give ScaleY 0.5, which grows to 1
                    // over one second.
                    ScaleTransform scaleTransform = new ScaleTransform() { ScaleY = previous_rect.Height / rect.Height };

                    chart_element.RenderTransform = scaleTransform;
                    chart_element.RenderTransformOrigin = new Point(0, 1);   //伸縮的起始座標(X,Y)

                    // With only To set, the animation runs from the ScaleY just assigned.
                    DoubleAnimation scaleAnimation = new DoubleAnimation() { To = 1, Duration = new Duration(new TimeSpan(0, 0, 0, 1)) };
                    scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, scaleAnimation); //執行垂直方向伸縮
                }
            }
            else
            {
                // An element with no earlier entry grows from nothing to full height.
                ScaleTransform scaleTransform = new ScaleTransform() { ScaleY = 0 };

                chart_element.RenderTransform = scaleTransform;
                chart_element.RenderTransformOrigin = new Point(0, 1);   //伸縮的起始座標(X,Y)

                DoubleAnimation scaleAnimation = new DoubleAnimation() { To = 1, Duration = new Duration(new TimeSpan(0, 0, 0, 1)) };
                scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, scaleAnimation); //執行垂直方向伸縮

            }

            // Stored after the animation is chosen, so the next load at this position compares
            // against this element.
            previous_elements[chart_element_key] = chart_element;
        }
        public static void ClearAnimation()
        {
            previous_elements.Clear();
        }
    }
}
