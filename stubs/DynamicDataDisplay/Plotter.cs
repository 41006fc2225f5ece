// Stand-in for the DynamicDataDisplay chart library (a renderer we do not rebuild).
// It has only the plotter, axis and title members the program calls, and it does not draw:
// lines given to AddLineGraph are only kept in a list on the plotter.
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
        private readonly List<LineGraph> lines = new List<LineGraph>();

        // Axes, headers and axis titles attached to the plotter
        public List<object> Children
        {
            get { return children; }
        }

        // Line graphs added through AddLineGraph, oldest first
        public List<LineGraph> Lines
        {
            get { return lines; }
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
    /// A record of one added line: its source, colour, width and description.
    /// </summary>
    public class LineGraph
    {
        public LineGraph(IPointDataSource dataSource, Color color, double thickness, string description)
        {
            DataSource = dataSource;
            Color = color;
            Thickness = thickness;
            Description = description;
        }

        public IPointDataSource DataSource { get; private set; }

        public Color Color { get; private set; }

        public double Thickness { get; private set; }

        // null when the 3-argument form was used
        public string Description { get; private set; }
    }

    public static class Plotter2DExtensions
    {
        public static LineGraph AddLineGraph(this Plotter2D plotter, IPointDataSource pointSource, Color color, double thickness)
        {
            return AddLineGraph(plotter, pointSource, color, thickness, null);
        }

        public static LineGraph AddLineGraph(this Plotter2D plotter, IPointDataSource pointSource, Color color, double thickness, string description)
        {
            LineGraph line = new LineGraph(pointSource, color, thickness, description);
            plotter.Lines.Add(line);
            return line;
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
