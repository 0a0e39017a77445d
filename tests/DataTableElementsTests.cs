/*
 * Pins down how DataTableElements behaves: the table schemas, how readings are stored with dashes
 * and stored words, how chart series are filled, the time windows of the live and day charts, and
 * the conversion back to display words. The helpers build charts with a chosen number of series
 * and reading arrays whose first two entries are the date and time strings. xUnit creates a new
 * class instance for each test, so the shared dte field carries no state between tests.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using WindowsFormsApp1;
using Xunit;

namespace WindowsFormsApp1.Tests {
    public class DataTableElementsTests {
        private readonly DataTableElements dte = new DataTableElements();
        /// <summary>
        /// A fixed time keeps every expected OADate X value exact.
        /// </summary>
        private static readonly DateTime Noon = new DateTime(2026, 12, 15, 12, 0, 0);

        private static Chart NewChart(int series) {
            Chart ch = new Chart();
            ch.ChartAreas.Add(new ChartArea());
            for(int i = 0; i < series; i++) {
                ch.Series.Add(new Series());
            }
            return ch;
        }

        /// <summary>
        /// Measurement values follow the date and time in column order: temperature, humidity,
        /// pressure, oxygen, door, errors, warnings.
        /// </summary>
        private static string[] Reading(DateTime t, params string[] values) {
            return new[] { t.ToString("yyyy-MM-dd"), t.ToString("HH:mm:ss") }.Concat(values).ToArray();
        }

        /// <summary>
        /// Stores one reading at Noon with all seven flags set and returns the one-row table.
        /// </summary>
        private DataTable Stored(params string[] values) {
            return dte.AddParametersToDataTable(Enumerable.Repeat(true, 7).ToArray(), Reading(Noon, values));
        }

        /// <summary>
        /// Argument 0 selects the readings schema and 1 the device schema; any other value gives a
        /// table with no columns.
        /// </summary>
        [Fact]
        public void CreateDt_BuildsReadingsDevicesOrEmptyTable() {
            Assert.Equal(new[] { "Date", "Time", "Temperature", "Humidity", "Pressure", "OxygenLevel", "DoorStatus", "Errors", "Warnings" },
                dte.CreateDt(0).Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { "DeviceID", "DeviceModel", "VersionPO", "DeviceAddress", "NamePort", "BaudPort", "DataBitsPort", "ParityPort", "StopBitsPort", "FlowControlPort" },
                dte.CreateDt(1).Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Empty(dte.CreateDt(2).Columns);
        }

        /// <summary>
        /// The nine-value call throws and the row count stays at one, so a row is added only after
        /// all ten values are read.
        /// </summary>
        [Fact]
        public void AddNewRowToDeviceDT_AppendsTenValues_ShortArrayAddsNothing() {
            DataTable dt = dte.CreateDt(1);
            string[] dev = { "7", "M1", "1.2", "3", "COM3", "9600", "8", "None", "One", "None" };
            Assert.Same(dt, dte.AddNewRowToDeviceDT(dt, dev));
            Assert.Equal(dev, dt.Rows[0].ItemArray);
            Assert.Throws<IndexOutOfRangeException>(() => dte.AddNewRowToDeviceDT(dt, dev.Take(9).ToArray()));
            Assert.Single(dt.Rows);
        }

        /// <summary>
        /// Traced: the fourth flag is false, so oxygen becomes "-". The empty humidity and the
        /// NoData2 pressure also become "-". IsOpened is stored as "Open", Not as "None" and NoData
        /// as "-". IsClosed is stored as "Close", while an error code such as "E1" is kept
        /// unchanged.
        /// </summary>
        [Fact]
        public void AddParametersToDataTable_StoresOneRowWithStoredWords() {
            DataTable dt = dte.AddParametersToDataTable(new[] { true, true, true, false, true, true, true },
                Reading(Noon, "20.5", "", GeneralResources.NoData2, "21", GeneralResources.IsOpened, GeneralResources.Not, GeneralResources.NoData));
            Assert.Equal(new object[] { "2026-12-15", "12:00:00", "20.5", "-", "-", "-", "Open", "None", "-" }, dt.Rows.Cast<DataRow>().Single().ItemArray);
            Assert.Equal(new object[] { "Close", "E1", "None" },
                Stored("1", "2", "3", "4", GeneralResources.IsClosed, "E1", GeneralResources.Not).Rows[0].ItemArray.Skip(6));
            Assert.Equal(new object[] { "-", "-", "-" },
                Stored("1", "2", "3", "4", GeneralResources.NoData, GeneralResources.NoData, "").Rows[0].ItemArray.Skip(6));
        }

        /// <summary>
        /// The second row clears the temperature flag, so its temperature is "-" and is skipped;
        /// series 0 gets one point while humidity in series 1 gets both. X is the OADate of date
        /// plus time, and colours are assigned by series index.
        /// </summary>
        [Fact]
        public void AllDtPointsToChart_PutsEachRowOnTheSeriesAndSkipsDashes() {
            DataTable dt = dte.CreateDt(0);
            dt.Merge(Stored("20.5", "40", "1000", "21", GeneralResources.IsClosed, GeneralResources.Not, GeneralResources.Not));
            dt.Merge(dte.AddParametersToDataTable(new[] { false, true, true, true, true, true, true },
                Reading(Noon.AddMinutes(1), "20.6", "41", "1000", "21", GeneralResources.IsClosed, GeneralResources.Not, GeneralResources.Not)));
            Chart ch = NewChart(2);
            dte.AllDtPointsToChart(ch, dt, new[] { Color.Red, Color.Blue });
            Assert.Same(dt, ch.DataSource);
            Assert.Equal(Color.Red, ch.Series[0].Color);
            Assert.Equal(Color.Blue, ch.Series[1].Color);
            Assert.Equal(new[] { Noon.ToOADate() }, ch.Series[0].Points.Select(p => p.XValue));
            Assert.Equal(new[] { 20.5 }, ch.Series[0].Points.Select(p => p.YValues[0]));
            Assert.Equal(new[] { Noon.ToOADate(), Noon.AddMinutes(1).ToOADate() }, ch.Series[1].Points.Select(p => p.XValue));
            Assert.Equal(new[] { 40.0, 41.0 }, ch.Series[1].Points.Select(p => p.YValues[0]));
        }

        /// <summary>
        /// A NoData2 value still adds a point at the reading's X, marked empty rather than skipped.
        /// Ordinary series draw empty points as crosses, while a Control-coloured series becomes
        /// transparent with no empty marker.
        /// </summary>
        [Fact]
        public void DataToChartDinamic_AddsOnePointPerSeries_EmptyForNoData2_HidesControlColor() {
            Chart ch = NewChart(2);
            dte.DataToChartDinamic(ch, Reading(Noon, "20.5", GeneralResources.NoData2), new[] { Color.Red, SystemColors.Control });
            DataPoint p = ch.Series[0].Points.Single();
            Assert.Equal(Noon.ToOADate(), p.XValue);
            Assert.Equal(20.5, p.YValues[0]);
            Assert.False(p.IsEmpty);
            Assert.Equal(Color.Red, ch.Series[0].Color);
            Assert.Equal(MarkerStyle.Cross, ch.Series[0].EmptyPointStyle.MarkerStyle);
            Series hidden = ch.Series[1];
            Assert.True(hidden.Points.Single().IsEmpty);
            Assert.Equal(Noon.ToOADate(), hidden.Points[0].XValue);
            Assert.Equal(Color.Transparent, hidden.Color);
            Assert.Equal(Color.Transparent, hidden.MarkerBorderColor);
            Assert.Equal(MarkerStyle.None, hidden.EmptyPointStyle.MarkerStyle);
        }

        /// <summary>
        /// Traced: points at 0 s and 149 s both stay. Adding 150 s drops the 0 s point, because it
        /// is exactly 150 s older than the newest. The axis then runs from the oldest kept point,
        /// 149 s, to 150 s after it, 299 s.
        /// </summary>
        [Fact]
        public void DataToChartDinamic_KeepsA150SecondWindowAndSetsTheAxisFromItsOldestPoint() {
            Chart ch = NewChart(1);
            Color[] colors = { Color.Red };
            dte.DataToChartDinamic(ch, Reading(Noon, "1"), colors);
            dte.DataToChartDinamic(ch, Reading(Noon.AddSeconds(149), "2"), colors);
            Assert.Equal(2, ch.Series[0].Points.Count);
            dte.DataToChartDinamic(ch, Reading(Noon.AddSeconds(150), "3"), colors);
            Assert.Equal(new[] { 2.0, 3.0 }, ch.Series[0].Points.Select(p => p.YValues[0]));
            Assert.Equal(Noon.AddSeconds(149), DateTime.FromOADate(ch.ChartAreas[0].AxisX.Minimum));
            Assert.Equal(Noon.AddSeconds(299), DateTime.FromOADate(ch.ChartAreas[0].AxisX.Maximum));
        }

        /// <summary>
        /// The axis maximum follows the first kept point plus 15 min 5 s. The day-old point
        /// survives the Noon reading but is dropped at Noon+1 s, which leaves 149 points. The 150th
        /// point widens the maximum to the first point plus 2 h 5 s.
        /// </summary>
        [Fact]
        public void AddPoints_KeepsOneDayAndWidensTheAxisAt150Points() {
            Chart ch = NewChart(1);
            Color[] colors = { Color.Red };
            DateTime start = Noon.AddDays(-1);
            dte.AddPoints(ch, Reading(start, "1"), colors);
            Assert.Equal(start.AddMinutes(15).AddSeconds(5), DateTime.FromOADate(ch.ChartAreas[0].AxisX.Maximum));
            dte.AddPoints(ch, Reading(Noon, "2"), colors);
            Assert.Equal(2, ch.Series[0].Points.Count);
            for(int i = 1; i <= 148; i++) {
                dte.AddPoints(ch, Reading(Noon.AddSeconds(i), "3"), colors);
            }
            Assert.Equal(149, ch.Series[0].Points.Count);
            Assert.Equal(Noon, DateTime.FromOADate(ch.Series[0].Points[0].XValue));
            Assert.Equal(Noon.AddMinutes(15).AddSeconds(5), DateTime.FromOADate(ch.ChartAreas[0].AxisX.Maximum));
            dte.AddPoints(ch, Reading(Noon.AddSeconds(149), "4"), colors);
            Assert.Equal(Noon.AddHours(2).AddSeconds(5), DateTime.FromOADate(ch.ChartAreas[0].AxisX.Maximum));
        }

        /// <summary>
        /// The display words map in order to IsClosed, IsOpened and Not, while other values such as
        /// "W1" and "E1" pass through. The source table still holds "Open" and "None", so the
        /// conversion works on a copy.
        /// </summary>
        [Fact]
        public void Change_values_parameters_toDt_TurnsStoredWordsIntoDisplayWordsOnACopy() {
            DataTable dt = dte.CreateDt(0);
            dt.Merge(Stored("1", "2", "3", "4", GeneralResources.IsOpened, GeneralResources.Not, "W1"));
            dt.Merge(Stored("1", "2", "3", "4", GeneralResources.IsClosed, "E1", GeneralResources.Not));
            DataTable shown = dte.Change_values_parameters_toDt(dt, new[] { "Close", "Open", "None" });
            Assert.Equal(new object[] { GeneralResources.IsOpened, GeneralResources.Not, "W1" }, shown.Rows[0].ItemArray.Skip(6));
            Assert.Equal(new object[] { GeneralResources.IsClosed, "E1", GeneralResources.Not }, shown.Rows[1].ItemArray.Skip(6));
            Assert.Equal(new object[] { "Open", "None", "W1" }, dt.Rows[0].ItemArray.Skip(6));
        }
    }
}
