// Stand-in for Microsoft.Reporting.WinForms (ReportViewer), a report renderer that can't be had here: it holds the
// report's path and data sources and shows them as plain text instead of rendering the RDLC layout.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportDataSource
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class LocalReport
    {
        public string ReportPath { get; set; }
        public IList<ReportDataSource> DataSources { get; } = new List<ReportDataSource>();
    }

    public class ReportViewer : Control
    {
        public LocalReport LocalReport { get; } = new LocalReport();

        public void RefreshReport()
        {
            Text = LocalReport.ReportPath + ": " + string.Join(", ", LocalReport.DataSources.Select(d => d.Name));
            Invalidate();
        }
    }
}
