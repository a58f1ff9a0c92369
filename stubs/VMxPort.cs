// Stand-in for the maker's VM.xPort exporter (DS2XL): writes a DataSet to a stream in one of the
// output formats.
using System;
using System.Data;
using System.IO;

namespace VM.xPort
{
    public enum xpOutputFormat
    {
        csv,
        tsv,
        txt,
        xls,
        xlsm,
        xlsx
    }

    public class DS2XL
    {
        public Stream ExportToStream(DataSet oDataSet, xpOutputFormat eFormat, bool bHeader)
        {
            throw new NotImplementedException("Export (job 18)");
        }
    }
}
