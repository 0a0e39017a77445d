/*
 * Builds a device table and a readings table, converts the readings for display, then fills three
 * charts from them. Each AddParametersToDataTable call returns a one-row table, so Main merges the
 * readings one at a time. The readings deliberately contain gaps: an empty humidity and a NoData2
 * pressure. These show how missing values are stored and plotted. The live and static charts
 * receive the same five readings.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using WindowsFormsApp1;

// Calls each public method of DataTableElements as the program does and prints what comes back.
static class Program {
    /// <summary>
    /// Prints only the row values joined by " | ", without column names, so the columns must be
    /// read from the order that CreateDt defines.
    /// </summary>
    static void Print(string title, DataTable dt) {
        Console.WriteLine(title);
        foreach(DataRow row in dt.Rows) {
            Console.WriteLine("  " + string.Join(" | ", row.ItemArray));
        }
    }

    /// <summary>
    /// Adds four series to match the four colours that Main passes, one colour per series index.
    /// </summary>
    static Chart NewChart() {
        Chart ch = new Chart();
        ch.ChartAreas.Add(new ChartArea());
        for(int i = 0; i < 4; i++) {
            ch.Series.Add(new Series());
        }
        return ch;
    }

    /// <summary>
    /// A NaN axis bound means the chart scales that end automatically; otherwise the bound is an
    /// OLE Automation date, which is turned back into a clock time.
    /// </summary>
    static void PrintChart(string title, Chart ch) {
        Axis x = ch.ChartAreas[0].AxisX;
        Console.WriteLine(title + ": points per series " + string.Join(", ", ch.Series.Select(s => s.Points.Count))
            + "; X axis " + (double.IsNaN(x.Minimum) ? "auto" : DateTime.FromOADate(x.Minimum).ToString("HH:mm:ss"))
            + " - " + (double.IsNaN(x.Maximum) ? "auto" : DateTime.FromOADate(x.Maximum).ToString("HH:mm:ss")));
    }

    static void Main() {
        DataTableElements dte = new DataTableElements();

        DataTable devices = dte.CreateDt(1);
        dte.AddNewRowToDeviceDT(devices, new[] { "1", "Chamber-A", "2.1", "1", "COM3", "9600", "8", "None", "One", "None" });
        dte.AddNewRowToDeviceDT(devices, new[] { "2", "Chamber-B", "2.3", "2", "COM4", "19200", "8", "Even", "One", "None" });
        Print("Devices:", devices);

        // All seven flags are true, so every measured column is kept; a false flag stores a dash
        // in that column instead.
        bool[] check = Enumerable.Repeat(true, 7).ToArray();
        DataTable readings = dte.CreateDt(0);
        readings.Merge(dte.AddParametersToDataTable(check, new[] { "2026-12-15", "12:00:00", "21.5", "40", "1013", "20.9", GeneralResources.IsClosed, GeneralResources.Not, GeneralResources.Not }));
        readings.Merge(dte.AddParametersToDataTable(check, new[] { "2026-12-15", "12:01:00", "21.7", "", "1012", "20.8", GeneralResources.IsOpened, "E2", GeneralResources.Not }));
        readings.Merge(dte.AddParametersToDataTable(check, new[] { "2026-12-15", "12:02:00", "21.9", "42", GeneralResources.NoData2, "20.8", GeneralResources.IsClosed, GeneralResources.Not, "W1" }));
        Print("Readings (stored):", readings);
        // The conversion returns a changed copy, so readings keeps its stored words and can still
        // be charted below.
        Print("Readings (shown):", dte.Change_values_parameters_toDt(readings, new[] { "Close", "Open", "None" }));

        // The tests show that a series given SystemColors.Control is drawn transparent and without
        // empty-point markers.
        Color[] colors = { Color.Red, Color.Blue, Color.Green, SystemColors.Control };
        Chart history = NewChart();
        dte.AllDtPointsToChart(history, readings, colors);
        PrintChart("History chart", history);

        Chart live = NewChart();
        Chart day = NewChart();
        DateTime t = new DateTime(2026, 12, 15, 12, 0, 0);
        // The readings fall at 0, 70, 140, 210 and 280 seconds. By the tests' 150-second rule, the
        // live chart drops the first two and keeps three points, with its X axis running from 140
        // s to 290 s. The static chart keeps all five.
        for(int i = 0; i < 5; i++, t = t.AddSeconds(70)) {
            // Only date, time and four measurements are passed, because the charts plot only
            // numeric columns; at i == 2 the pressure becomes an empty point.
            string[] par = { t.ToString("yyyy-MM-dd"), t.ToString("HH:mm:ss"), (21 + i * 0.1).ToString(), "40", i == 2 ? GeneralResources.NoData2 : "1013", "20.9" };
            dte.DataToChartDinamic(live, par, colors);
            dte.AddPoints(day, par, colors);
        }
        PrintChart("Live chart", live);
        PrintChart("Static chart", day);
    }
}
