/*
 * Builds string-typed DataTables for sensor readings and device records, and plots sensor readings
 * onto Chart series over time. Readings arrive as string arrays whose first two items are a date
 * and a time, and whose later items map in order onto series 0, 1, 2… of the chart, with a
 * matching array of colours. AddParametersToDataTable turns one reading into a one-row table, and
 * AllDtPointsToChart plots a whole table at once. DataToChartDinamic and AddPoints append one
 * reading at a time, both through Func_series_param, and then trim old points and rescale the X
 * axis.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;

namespace WindowsFormsApp1 {
    /// <summary>
    /// Содержит функции для работы с объектами типа DataTable и Chart.
    /// <para>Функции:</para>
    /// <para>CreateDt								      - функция создаёт DataTable с указанными типами полей;</para>
    /// <para>AllDtPointsToChart                     - функция добавляет все точки DataTable на график;</para>
    /// <para>AddNewRowToDeviceDT                    - функция добавляет новую строку в DataTable;</para>
    /// <para>Func_series_param					      - функция указывает color, MarkerStyle для series в графике;</para>
    /// <para>DataToChartDinamic                     - функция добавляет точки на динамический график;</para>
    /// <para>AddPoints							      - функция добавляет точки на статический график;</para>
    /// </summary>
    public class DataTableElements {
        public DataTableElements() { }

        /// <summary>
        /// Создаёт DataTable с указанными типами полей.
        /// </summary>
        /// <param name="ch"> определяет тип создаваемого DataTable. 0 - статический график,
        /// 1 - подключаемые устройства.</param>
        /// <returns>Созданный DataTable</returns>
        public DataTable CreateDt(byte ch) {
            DataTable dt = new DataTable();
            // Selector 0 gives nine reading columns and 1 gives ten device columns; any other
            // value returns a table with no columns, and every column is typed as string.
            switch(ch) {
                case 0:
                    dt.Columns.Add("Date", typeof(string));
                    dt.Columns.Add("Time", typeof(string));
                    dt.Columns.Add("Temperature", typeof(string));
                    dt.Columns.Add("Humidity", typeof(string));
                    dt.Columns.Add("Pressure", typeof(string));
                    dt.Columns.Add("OxygenLevel", typeof(string));
                    dt.Columns.Add("DoorStatus", typeof(string));
                    dt.Columns.Add("Errors", typeof(string));
                    dt.Columns.Add("Warnings", typeof(string));
                    break;
                case 1:
                    dt.Columns.Add("DeviceID", typeof(string));
                    dt.Columns.Add("DeviceModel", typeof(string));
                    dt.Columns.Add("VersionPO", typeof(string));
                    dt.Columns.Add("DeviceAddress", typeof(string));
                    dt.Columns.Add("NamePort", typeof(string));
                    dt.Columns.Add("BaudPort", typeof(string));
                    dt.Columns.Add("DataBitsPort", typeof(string));
                    dt.Columns.Add("ParityPort", typeof(string));
                    dt.Columns.Add("StopBitsPort", typeof(string));
                    dt.Columns.Add("FlowControlPort", typeof(string));
                    break;
            }
            return dt;
        }

        /// <summary>
        /// Добавляет в DataTable новую строку.
        /// </summary>
        /// <param name="dev_dt">DataTable, который необходимо обновить.</param>
        /// <param name="dev_data">Данные подключённого устройства.</param>
        public DataTable AddNewRowToDeviceDT(DataTable dev_dt, string[] dev_data) {
            // The table must already have the ten device columns from CreateDt(1), and dev_data
            // needs at least ten items in this column order; the passed table itself is changed
            // and returned.
            DataRow row = dev_dt.NewRow();
            row["DeviceID"] = dev_data[0];
            row["DeviceModel"] = dev_data[1];
            row["VersionPO"] = dev_data[2];
            row["DeviceAddress"] = dev_data[3];
            row["NamePort"] = dev_data[4];
            row["BaudPort"] = dev_data[5];
            row["DataBitsPort"] = dev_data[6];
            row["ParityPort"] = dev_data[7];
            row["StopBitsPort"] = dev_data[8];
            row["FlowControlPort"] = dev_data[9];
            dev_dt.Rows.Add(row);
            return dev_dt;
        }

        /// <summary>
        /// Добавление данных в DataTable для формирования графиков.
        /// </summary>
        public DataTable AddParametersToDataTable(bool[] check, string[] par)
        {
            DataTable dt;
            // Each call starts a fresh table, so the result always holds exactly one row.
            dt = CreateDt(0);
            DataRow dr = dt.NewRow();
            dr["Date"] = par[0];
            dr["Time"] = par[1];
            // A disabled check flag, an empty string or the no-data marker all become "-"; for
            // example, check[0] true with par[2] "21.5" stores "21.5", while par[2] "" stores "-".
            dr["Temperature"] = check[0] ? (par[2] != "" && par[2] != GeneralResources.NoData2) ? par[2] : "-" : "-";
            dr["Humidity"] = check[1] ? (par[3] != "" && par[3] != GeneralResources.NoData2) ? par[3] : "-" : "-";
            dr["Pressure"] = check[2] ? (par[4] != "" && par[4] != GeneralResources.NoData2) ? par[4] : "-" : "-";
            dr["OxygenLevel"] = check[3] ? (par[5] != "" && par[5] != GeneralResources.NoData2) ? par[5] : "-" : "-";
            // Door, error and warning fields are tested against NoData rather than NoData2; the
            // door value becomes "Open" only when it equals IsOpened, and any other present value
            // becomes "Close".
            dr["DoorStatus"] = check[4] ? (par[6] != "" && par[6] != GeneralResources.NoData) ? (par[6] == GeneralResources.IsOpened) ? "Open" : "Close" : "-" : "-";
            // An error or warning text equal to Not is stored as "None"; any other present text is
            // kept as is.
            dr["Errors"] = check[5] ? (par[7] != "" && par[7] != GeneralResources.NoData) ? (par[7] != GeneralResources.Not) ? par[7] : "None" : "-" : "-";
            dr["Warnings"] = check[6] ? (par[8] != "" && par[8] != GeneralResources.NoData) ? (par[8] != GeneralResources.Not) ? par[8] : "None" : "-" : "-";
            dt.Rows.Add(dr);
            return dt;
        }

        /// <summary>
        /// Функция формирует графики с использованием всех сформированных данных.
        /// </summary>
        /// <param name="dt">DataTable с необходимыми данными.</param>
        public void AllDtPointsToChart(Chart ch, DataTable dt, Color[] old_series_backcolor) {
            ch.DataSource = dt;
            ch.BringToFront();
            double TimeStamp = 0;
            foreach(DataRow dr in dt.Rows) {
                // Columns 0 and 1 are joined with a space and parsed as one date-time, then stored
                // as an OLE Automation date so the X axis can treat time as a number.
                TimeStamp = Convert.ToDateTime(dr[0] + " " + dr[1]).ToOADate();
                byte i = 2;
                // Series are matched to columns by position, so series k reads column k+2 and
                // colour k; the row needs a column for every series and the colour array needs an
                // entry for every series.
                foreach(Series series in ch.Series) {
                    series.Color = old_series_backcolor[i - 2];
                    // Cells holding "-" add no point at all, which leaves that moment missing from
                    // the series instead of marking it as an empty point.
                    if(dr[i].ToString() != "-") {
                        series.Points.AddXY(TimeStamp, Convert.ToDouble(dr[i])); 
                    }
                    i++;
                }
            }
            ch.DataBind();
        }

        /// <summary>
        /// Функция определяет color и MarkerStyle для series в графике.
        /// </summary>
        /// <param name="color">Значение цвета прочитанное из Chart.</param>
        /// <param name="par">Значение прочитанное из DataRow.</param>
        /// <param name="timeStamp">Метка времени начала вывода графика.</param>
        /// <param name="ptSeries">Указатель на сформированную serias.</param>
        private void Func_series_param(Color color, string par, DateTime timeStamp, Series ptSeries) {
            // SystemColors.Control is treated as the hidden state: the series line and marker
            // border become transparent, but points are still added so the series stays aligned in
            // time with the others.
            if(color != SystemColors.Control) {
                ptSeries.Color = color;
            } else {
                ptSeries.Color = Color.Transparent;
                ptSeries.MarkerBorderColor = Color.Transparent;
            }
            if(par != GeneralResources.NoData2) {
                ptSeries.Points.AddXY(timeStamp.ToOADate(), Convert.ToDouble(par));
                // EmptyPointStyle belongs to the whole series, so the most recent call decides how
                // all of its empty points are drawn.
                ptSeries.EmptyPointStyle.MarkerColor = color;
                ptSeries.EmptyPointStyle.BorderColor = color;
                ptSeries.EmptyPointStyle.MarkerStyle = MarkerStyle.Cross;
            } else {
                // An empty point keeps the X position while drawing no value, and its marker is
                // hidden so the gap stays blank.
                ptSeries.Points.AddXY(timeStamp.ToOADate(), String.Empty);
                ptSeries.Points.Last().IsEmpty = true;
                ptSeries.EmptyPointStyle.MarkerColor = Color.Transparent;
                ptSeries.EmptyPointStyle.MarkerStyle = MarkerStyle.None;
            }
        }

        /// <summary>
        /// Функция добавляет точки на динамический график.
        /// </summary>
        /// <param name="ch">Указатель на сформированный график.</param>
        /// <param name="par">Значения прочитанные из DataRow.</param>
        /// <param name="old_series_backcolor">Значения прочитанные из Chart.</param>
        public void DataToChartDinamic(Chart ch, string[] par, Color[] old_series_backcolor) {
            DateTime timeStamp;
            timeStamp = Convert.ToDateTime(par[0] + " " + par[1]);
            int i = 2;
            foreach(Series ptSeries in ch.Series) {
                Func_series_param(old_series_backcolor[i - 2], par[i], timeStamp, ptSeries);
                // Readings older than 149 seconds before the newest one are dropped; for a new
                // reading at 12:02:30 the cut-off is 12:00:01, so a point at 12:00:00 is removed.
                double minTime = timeStamp.AddSeconds(-149).ToOADate();
                // Func_series_param has just added a point, so Points[0] always exists and the
                // loop stops at the latest point at the latest.
                while(ptSeries.Points[0].XValue < minTime) {
                    ptSeries.Points.RemoveAt(0);
                }
                // The axis starts at the oldest kept point and spans 150 seconds; every series
                // sets it again, so the last series in the collection decides the final range.
                ch.ChartAreas[0].AxisX.Minimum = ptSeries.Points[0].XValue;
                ch.ChartAreas[0].AxisX.Maximum = DateTime.FromOADate(ptSeries.Points[0].XValue).AddSeconds(150).ToOADate(); 
                i++;
            }
            // Invalidate followed by Update makes the chart repaint at once rather than on the
            // next message-loop pass.
            ch.Invalidate();
            ch.Update();
        }

        /// <summary>
        /// Функция добавляет точки на статический график.
        /// </summary>
        /// <param name="ch">Указатель на сформированный график.</param>
        /// <param name="par">Значения прочитанные из DataRow.</param>
        /// <param name="old_series_backcolor">Значения прочитанные из Chart.</param>
        public void AddPoints(Chart ch, string[] par, Color[] old_series_backcolor) {
            DateTime timeStamp;
            timeStamp = Convert.ToDateTime(par[0] + " " + par[1]);
            int i = 2;
            foreach(Series ptSeries in ch.Series) {
                Func_series_param(old_series_backcolor[i - 2], par[i], timeStamp, ptSeries);
                // This static view keeps one day of points before the newest reading, and the
                // oldest remaining point anchors the axis.
                double minTime = timeStamp.AddDays(-1).ToOADate();
                while(ptSeries.Points[0].XValue < minTime) {
                    ptSeries.Points.RemoveAt(0); 
                }
                // The visible span grows with the point count: under 150 points it shows 15
                // minutes, under 1500 two hours, under 4000 six hours, under 10000 twelve hours,
                // and one day otherwise, each plus 5 seconds; for example, 200 points with the
                // oldest at 10:00:00 give a maximum of 12:00:05.
                if(ptSeries.Points.Count < 150) {
                    // Only the axis maximum is set here and the minimum is left as it is; like the
                    // dynamic view, the last series processed decides the final value.
                    ch.ChartAreas[0].AxisX.Maximum = DateTime.FromOADate(ptSeries.Points[0].XValue).AddMinutes(15).AddSeconds(5).ToOADate();
                } else if(ptSeries.Points.Count >= 150 && ptSeries.Points.Count < 1500) {
                    ch.ChartAreas[0].AxisX.Maximum = DateTime.FromOADate(ptSeries.Points[0].XValue).AddHours(2).AddSeconds(5).ToOADate();
                } else if(ptSeries.Points.Count >= 1500 && ptSeries.Points.Count < 4000) {
                    ch.ChartAreas[0].AxisX.Maximum = DateTime.FromOADate(ptSeries.Points[0].XValue).AddHours(6).AddSeconds(5).ToOADate();
                } else if(ptSeries.Points.Count >= 4000 && ptSeries.Points.Count < 10000) {
                    ch.ChartAreas[0].AxisX.Maximum = DateTime.FromOADate(ptSeries.Points[0].XValue).AddHours(12).AddSeconds(5).ToOADate();
                } else {
                    ch.ChartAreas[0].AxisX.Maximum = DateTime.FromOADate(ptSeries.Points[0].XValue).AddDays(1).AddSeconds(5).ToOADate();
                }
                i++;
            }
            // The chart is repainted at once so the new point and axis range show straight away.
            ch.Invalidate();
            ch.Update();
        }

        /// <summary>
        /// Works on dt.Copy(), so the caller's table keeps its values; str[0] becomes IsClosed and
        /// str[1] IsOpened in DoorStatus, and str[2] becomes Not in both Errors and Warnings, while
        /// values that match no entry stay unchanged.
        /// </summary>
        public DataTable Change_values_parameters_toDt(DataTable dt, string[] str) {
            DataTable new_dt = dt.Copy();
            for(int i = 0; i < new_dt.Rows.Count; i++) {
                if(new_dt.Rows[i]["DoorStatus"].ToString() == str[0]) {
                    new_dt.Rows[i]["DoorStatus"] = GeneralResources.IsClosed;
                } else if(new_dt.Rows[i]["DoorStatus"].ToString() == str[1]) {
                    new_dt.Rows[i]["DoorStatus"] = GeneralResources.IsOpened;
                }
                if(new_dt.Rows[i]["Errors"].ToString() == str[2]) {
                    new_dt.Rows[i]["Errors"] = GeneralResources.Not;
                }
                if(new_dt.Rows[i]["Warnings"].ToString() == str[2]) {
                    new_dt.Rows[i]["Warnings"] = GeneralResources.Not;
                }
            }
            return new_dt;
        }
    }
}
