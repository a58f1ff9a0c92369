// Stand-in for the maker's VM.xPort exporter (DS2XL): writes the first table of a DataSet to a stream
// in one of the output formats. csv: comma-separated, a value quoted when it holds a comma, a quote or
// a line break; tsv and txt: tab-separated (tabs and line breaks in a value become spaces); lines end
// with CRLF, UTF-8 without BOM. xls, xlsx and xlsm: one sheet written by the NuGet package NPOI.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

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
        /// <returns>A MemoryStream positioned at its start</returns>
        public Stream ExportToStream(DataSet oDataSet, xpOutputFormat eFormat, bool bHeader)
        {
            if (!Enum.IsDefined(typeof(xpOutputFormat), eFormat))
                throw new ArgumentOutOfRangeException("eFormat");
            DataTable oTable = oDataSet.Tables[0];
            MemoryStream oStream = new MemoryStream();
            if (eFormat == xpOutputFormat.csv || eFormat == xpOutputFormat.tsv || eFormat == xpOutputFormat.txt)
                WriteText(oTable, eFormat == xpOutputFormat.csv ? "," : "\t", bHeader, oStream);
            else
                WriteWorkbook(oTable, eFormat, bHeader, oStream);
            oStream.Position = 0;
            return oStream;
        }

        private static void WriteText(DataTable oTable, string sSeparator, bool bHeader, Stream oStream)
        {
            StreamWriter oWriter = new StreamWriter(oStream, new UTF8Encoding(false));
            if (bHeader)
                oWriter.Write(string.Join(sSeparator, oTable.Columns.Cast<DataColumn>().Select(c => TextValue(c.ColumnName, sSeparator))) + "\r\n");
            foreach (DataRow oRow in oTable.Rows)
                oWriter.Write(string.Join(sSeparator, oRow.ItemArray.Select(o => TextValue(Convert.ToString(o, CultureInfo.InvariantCulture), sSeparator))) + "\r\n");
            oWriter.Flush();
        }

        private static string TextValue(string sValue, string sSeparator)
        {
            if (sSeparator == "\t")
                return sValue.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
            if (sValue.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
                return sValue;
            return "\"" + sValue.Replace("\"", "\"\"") + "\"";
        }

        private static void WriteWorkbook(DataTable oTable, xpOutputFormat eFormat, bool bHeader, Stream oStream)
        {
            IWorkbook oBook = eFormat == xpOutputFormat.xls ? (IWorkbook)new HSSFWorkbook()
                : new XSSFWorkbook(eFormat == xpOutputFormat.xlsm ? XSSFWorkbookType.XLSM : XSSFWorkbookType.XLSX);
            ISheet oSheet = oBook.CreateSheet(string.IsNullOrEmpty(oTable.TableName) ? "Sheet1" : oTable.TableName);
            int iRow = 0;
            if (bHeader)
            {
                IRow oHeader = oSheet.CreateRow(iRow++);
                foreach (DataColumn oCol in oTable.Columns)
                    oHeader.CreateCell(oCol.Ordinal).SetCellValue(oCol.ColumnName);
            }
            foreach (DataRow oRow in oTable.Rows)
            {
                IRow oSheetRow = oSheet.CreateRow(iRow++);
                foreach (DataColumn oCol in oTable.Columns)
                {
                    object oValue = oRow[oCol];
                    TypeCode eType = Type.GetTypeCode(oCol.DataType);
                    if (oValue == DBNull.Value)
                        oSheetRow.CreateCell(oCol.Ordinal);
                    else if (eType >= TypeCode.SByte && eType <= TypeCode.Decimal)
                        oSheetRow.CreateCell(oCol.Ordinal).SetCellValue(Convert.ToDouble(oValue, CultureInfo.InvariantCulture));
                    else
                        oSheetRow.CreateCell(oCol.Ordinal).SetCellValue(Convert.ToString(oValue, CultureInfo.InvariantCulture));
                }
            }
            oBook.Write(oStream, true);
        }
    }
}
