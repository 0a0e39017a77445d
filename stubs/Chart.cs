// Stand-in for the Windows Forms chart control (System.Windows.Forms.DataVisualization.Charting),
// whose Mono build is unimplemented. It keeps series, points, colours, styles and axis limits in
// memory and draws nothing. Only the members that the library, its tests and its example use.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting {
    public enum MarkerStyle { None, Cross }

    public class Chart : Control {
        public object DataSource { get; set; }
        public Collection<Series> Series { get; } = new Collection<Series>();
        public Collection<ChartArea> ChartAreas { get; } = new Collection<ChartArea>();

        // Binds DataSource to the series' value members; no series here has any, so the points
        // that the caller added stay as they are.
        public void DataBind() { }
    }

    public class ChartArea {
        public Axis AxisX { get; } = new Axis();
    }

    public class Axis {
        // NaN means the limit is chosen automatically.
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
    }

    public class Series {
        public Color Color { get; set; }
        public Color MarkerBorderColor { get; set; }
        public DataPointCollection Points { get; } = new DataPointCollection();
        public DataPointCustomProperties EmptyPointStyle { get; } = new DataPointCustomProperties();
    }

    public class DataPointCustomProperties {
        public Color MarkerColor { get; set; }
        public Color BorderColor { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
    }

    public class DataPoint {
        public double XValue { get; set; }
        public double[] YValues { get; set; }
        public bool IsEmpty { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint> {
        // An empty string stands for a missing value and is kept as 0; the caller marks the point empty.
        public int AddXY(double xValue, params object[] yValue) {
            Add(new DataPoint {
                XValue = xValue,
                YValues = yValue.Select(y => y as string == "" ? 0 : Convert.ToDouble(y, CultureInfo.InvariantCulture)).ToArray()
            });
            return Count - 1;
        }
    }
}
