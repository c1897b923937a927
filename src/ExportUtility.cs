using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace CALBETO.Visual.Components.Util
{
  public static class ExportUtility
  {
    /// <summary>
    /// Exports csv file from a given datatable.
    /// </summary>
    /// <param name="dtExportData">
    /// Datatable to export
    /// </param>
    /// <param name="fileName">
    /// Target for export
    /// </param>
		/// <param name="listSeparator">
		/// Separator to use instead of ','
		/// </param>
    /// <param name="reportExportXsvProgess">
    /// Is the calling thread a BGworker? if so, some report will be send to progress bar
    /// </param>
    /// <returns>
    /// Returns true if sucessful
    /// </returns>
		public static bool ExportCSV(DataTable dtExportData, string fileName, string listSeparator, BackgroundWorker reportExportXsvProgess)
    {
			// The extension is compared case-sensitively, so "data.CSV" becomes "data.CSV.csv".
			string delimitator      = string.Format(".csv");
			string doublecuotaMark  = string.Format("\"");
      bool exportCompleted    = false;

      int currentRow          = 0;

      if (!fileName.Trim().EndsWith(delimitator))
      {
        fileName += delimitator; 
      }

      try
      {
        // StreamWriter overwrites an existing file with the default UTF-8 encoding.
        using (var sw = new StreamWriter(fileName))
        {
          // External Data to export 
					// First Row Contains MetaData (Column Names)
					// first charge into the file with metadata or column Names
          int currentRecord = 0;
          int nextColums    = 0;
          string valueRow   = string.Empty;

					// writing metadata, column names, whaever you would like to call.
          foreach (DataColumn columnMetaData in dtExportData.Columns)
          {
            valueRow = columnMetaData.ColumnName;
            if (nextColums != 0)
            {
							// The separator goes before every column except the first, so no
							// separator is left at the end of a line.
							valueRow = listSeparator + columnMetaData.ColumnName;
            };
            sw.Write(valueRow);

            // Incrementing the next column index for coming column.
            nextColums++;
          }

          // Incrementing the current document row index.
          currentRow++;


					// Adding a new line at the end of MetaData
          sw.WriteLine();

					// Now that we are donde with Metadata (COLUMNS) next step, add the DATA itself
          foreach (DataRow dr in dtExportData.Rows)
          {
            // Counting the processed records
            currentRecord++;

            // A new line starts from the first column
            nextColums = 0;

            // First Report
            if (reportExportXsvProgess != null)
            {
              // Progress is reported on every 150th row
              if (currentRow % 150 == 0)
              {
                // The value reported is a raw row count, with the header counted as row 1, not a
                // percentage, so the worker must have WorkerReportsProgress set.
                reportExportXsvProgess.ReportProgress(currentRow);
              }
            }


						// Running the columns for the subset of rows currently available
            foreach (DataColumn dc in dtExportData.Columns)
            {
              // Appending into the line. Some logic op type cast and format in Culture designation of hte ocuments are needed
              if (dr[dc.ColumnName] is int || dr[dc.ColumnName] is double)
              {
                // Numbers are written unquoted in the current culture, so a decimal comma can
                // clash with a "," separator.
                valueRow = dr[dc.ColumnName].ToString();
              }
              else if (dr[dc.ColumnName] is DateTime)
              {
                // The format Pattern is defined by globalization and in particular targeted to one format.
                // Default operation Cast to a String, while rendering the string using the CurrentCulture property.
                valueRow = ((DateTime)dr[dc.ColumnName]).ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
              }
              else
              {
                // Any other value, DBNull included, is quoted and inner quotes are doubled.
                // Example: a"b becomes "a""b".
                valueRow = doublecuotaMark + Convert.ToString(dr[dc.ColumnName]).Replace(doublecuotaMark, doublecuotaMark + doublecuotaMark) + doublecuotaMark;
              }

              // Ok appending starts here with each row by line
              if (nextColums != 0)
              {
                valueRow = listSeparator + valueRow;
              }

              sw.Write(valueRow);

              // Incrementing the next column index for coming column.
              nextColums++;
            }

            // next step add a new line in the target document after the row is done.
            sw.WriteLine();
            currentRow++;

          }
          // by here we are done with the export
        }

        exportCompleted = true;
      }
      catch
      {
        throw;
      }

      return exportCompleted;
    }

    public static bool ExportXML(DataTable dtExportData, string fileName, BackgroundWorker reportExportXmlProgress)
    {
      // The ".xml" extension is added only when it is missing, and the check is case-sensitive.
      if (!fileName.Trim().EndsWith(string.Format(".xml"))) // let it be like this
      {
        fileName = string.Format("{0}.xml", fileName);
      }

      bool exportCompleted = false;

      try
      {
        // Write the XML Data... with a previous information
        XmlDocument xmlDataDocument = new XmlDocument();
        XmlDeclaration xmlDataDeclaration = xmlDataDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
        xmlDataDocument.AppendChild(xmlDataDeclaration);

        string tableNameValue = dtExportData.TableName;
        XmlElement rootTableElement = xmlDataDocument.CreateElement(string.Format("Table"));
        rootTableElement.SetAttribute(string.Format("TableName"), tableNameValue);
        xmlDataDocument.AppendChild(rootTableElement);

        // Counting starts at 1 and increments before the check, so the first report comes on the
        // 49th row.
        int wcOperation = 1;
        foreach (DataRow dr in dtExportData.Rows)
        {
          XmlElement rowElement = xmlDataDocument.CreateElement(string.Format("Row"));
          wcOperation++;

          if (reportExportXmlProgress != null)
          {
            // Progress is reported on every 50th row
            if (wcOperation % 50 == 0)
            {
              reportExportXmlProgress.ReportProgress(wcOperation);
            }
          }

          foreach (DataColumn dc in dtExportData.Columns)
          {
            string value = null;
            if (dr[dc] is DateTime)
            {
              value = ((DateTime)dr[dc]).ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            }
            else
            {
              value = dr[dc].ToString();
            }
            // Column names become attribute names and must be valid XML names, or SetAttribute
            // throws.
            rowElement.SetAttribute(dc.ColumnName, value);
          }

          rootTableElement.AppendChild(rowElement);
        }
        xmlDataDocument.PreserveWhitespace = true;

        xmlDataDocument.Save(fileName);
        exportCompleted = true;
      }
      catch
      {
        throw;
      }

      return exportCompleted;
    }
  }

}
