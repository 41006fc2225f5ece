// Stand-in for the DynamicDataDisplay chart library (a renderer we do not rebuild).
// It has only the plotter, axis, title and line members the program calls, and it does not draw.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.DataSources;

namespace Microsoft.Research.DynamicDataDisplay
{
    #region Plotters

    /// <summary>
    /// Base plotter. A Control, so it can be placed in a Grid and given a Background.
    /// </summary>
    public class Plotter2D : Control
    {
        private readonly List<object> children = new List<object>();

        // Axes, headers, axis titles and line graphs attached to the plotter
        public List<object> Children
        {
            get { return children; }
        }
    }

    /// <summary>
    /// The plotter the program creates.
    /// </summary>
    public class ChartPlotter : Plotter2D
    {
    }

    #endregion

    #region Titles

    public class Header : ContentControl
    {
    }

    public class VerticalAxisTitle : ContentControl
    {
    }

    public class HorizontalAxisTitle : ContentControl
    {
    }

    #endregion

    #region Line graphs

    /// <summary>
    /// A line on a plotter. Nothing is drawn; it is kept among the plotter's children until it is
    /// removed from them.
    /// </summary>
    public class LineGraph
    {
    }

    public static class Plotter2DExtensions
    {
        public static LineGraph AddLineGraph(this Plotter2D plotter, IPointDataSource pointSource, Color color, double thickness)
        {
            LineGraph graph = new LineGraph();
            plotter.Children.Add(graph);
            return graph;
        }

        public static LineGraph AddLineGraph(this Plotter2D plotter, IPointDataSource pointSource, Color color, double thickness, string description)
        {
            return AddLineGraph(plotter, pointSource, color, thickness);
        }
    }

    #endregion
}

namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    #region Axes

    /// <summary>
    /// Date-time horizontal axis. Only its DateTime to double conversion is used.
    /// </summary>
    public class HorizontalDateTimeAxis : Control
    {
        // Pure and instance-independent, as in D3: ticks / 1e10
        public double ConvertToDouble(DateTime dateTime)
        {
            return dateTime.Ticks / 10000000000.0;
        }
    }

    #endregion
}
