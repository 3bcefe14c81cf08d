/*
 * Window that renders a local RDLC report from a one-row DataTable built in code. The constructor
 * calls PrepareReport after InitializeComponent, because _reportViewer exists only once the XAML
 * has been loaded.
 */
using Microsoft.Reporting.WinForms;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;

namespace Sylania.Zentedor
{
    /// <summary>
    /// Interaction logic for HostReportViewer.xaml
    /// </summary>
    public partial class HostReportViewer : Window
    {
        public HostReportViewer()
        {
            InitializeComponent();

            PrepareReport();
        }

        private void PrepareReport()
        {
            DataTable dt = new DataTable();
            // The column names and types follow the Employee properties, because the report refers
            // to its fields by these names.
            dt.Columns.Add(new DataColumn("Name", typeof(string)));
            dt.Columns.Add(new DataColumn("Address", typeof(string)));
            dt.Columns.Add(new DataColumn("Ssn", typeof(string)));
            dt.Columns.Add(new DataColumn("Age", typeof(int)));
            DataRow dr = dt.NewRow();
            dr["Name"] = "Juan"; 
            dr["Address"] = "Calle Ejemplo 1";
            dr["Ssn"] = "New York"; dr["Age"] = 100;
            dt.Rows.Add(dr);

            ReportDataSource rds = new ReportDataSource();
            // This name must equal the dataset name declared in EmployeeReport.rdlc, or the report
            // finds no data for that dataset.
            rds.Name = "EmployeeDataSet";
            rds.Value = dt;

            // The path is resolved from the application's base directory, so the .rdlc file has to
            // be deployed in a Zentedor folder beside the executable.
            _reportViewer.LocalReport.ReportPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Zentedor", "EmployeeReport.rdlc");
            _reportViewer.LocalReport.DataSources.Add(rds);
            _reportViewer.RefreshReport();
        }
    }
}
