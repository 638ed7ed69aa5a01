/*
 * Exports an acquisition's measures as tab-separated text, comma- or semicolon-separated CSV, or
 * an Excel 97-2003 or 2007 workbook. Each exporter takes a channels bitmask (1, 2, 4 for
 * acceleration x, y, z; 8, 16, 32 for angular rate x, y, z) and writes a header row, then a time
 * column followed by one column per set bit, always in that order. Time is each measure's
 * TimeStamp minus the acquisition's starting time, shown in seconds with four decimals. The stream
 * exporters catch their own errors and return false, while the Excel path lets exceptions reach
 * the caller.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Spire.Xls;

namespace DrariRix.Libraries
{
//***************************************************************************
	public class SaveData
	{
		public SaveData()
		{
		}

		/// <summary>
		/// Writes UTF-8, tab-separated, with CRLF line ends. Disposing the writer at the end of the
		/// using block flushes it and closes the caller's stream, and this happens even on the
		/// early return of true. A null stream gives false. Any exception is swallowed and also
		/// gives false, possibly after part of the file is written; this includes Convert.ToByte
		/// overflowing when channels is outside 0–255.
		/// </summary>
		public static bool SaveText(Stream fluxDonnees, Acquisition acquisition, int channels)
		{
            if (fluxDonnees != null)
            {
                using (StreamWriter writer = new StreamWriter(fluxDonnees, Encoding.UTF8))
                {
                    try
                    {
                        TimeSpan elapsedTime;
                        string strMicro;
                        string strCurrentLine;

                        strCurrentLine = @"Time elapsed ";	// 13 characters;
						// Only bits 0–5 are tested. For example, channels = 5 (1 + 4) gives the
						// columns Time elapsed, Acceleration x and Acceleration z. The data rows
						// test the same bits in the same order, so values stay under their
						// headers.
						if ((Convert.ToByte(channels) & 1)==1) strCurrentLine += "\tAcceleration x ";		// 15 characters
						if ((Convert.ToByte(channels) & 2)==2) strCurrentLine += "\tAcceleration y ";
						if ((Convert.ToByte(channels) & 4)==4) strCurrentLine += "\tAcceleration z ";
						if ((Convert.ToByte(channels) & 8)==8) strCurrentLine += "\tOmega x ";		// 9 characters
						if ((Convert.ToByte(channels) & 16)==16) strCurrentLine += "\tOmega y ";
						if ((Convert.ToByte(channels) & 32)==32) strCurrentLine += "\tOmega z ";
						writer.Write(strCurrentLine + "\r\n");

						long lElapsedMicroSec;
						foreach (Measure mes in acquisition.Measures) 
						{
							elapsedTime = mes.TimeStamp - acquisition.GetStartingTime();

							// The fraction is written as a count of tenths of milliseconds
							// (0–9999). A Milliseconds value below 1, 10 or 100 means that count
							// has one, two or three digits, so 3, 2 or 1 zeros pad it to four.
							if (elapsedTime.Milliseconds < 1) strMicro = "000";
							else if (elapsedTime.Milliseconds < 10) strMicro = "00";
							else if (elapsedTime.Milliseconds < 100) strMicro = "0";
							else strMicro = "";

							// A tick is 100 ns, so dividing by 10 gives microseconds. For example,
							// 2.0345 s is 20345000 ticks, or 2034500 µs. The whole seconds are 2,
							// and 34500 / 100 (integer division, truncating) gives 345.
							// Milliseconds is 34, so one zero is added, giving "2,0345".
							lElapsedMicroSec = elapsedTime.Ticks/10;
							strCurrentLine = System.Math.Floor((decimal)lElapsedMicroSec / 1000000).ToString() + "," + strMicro
								+ Math.Round((decimal)((lElapsedMicroSec % 1000000)/100)).ToString();

							// double.ToString uses the current culture, so the decimal mark
							// depends on the machine.
							if ((Convert.ToByte(channels) & 1)==1) strCurrentLine += "\t" + mes.accX.ToString();
							if ((Convert.ToByte(channels) & 2)==2) strCurrentLine += "\t" + mes.accY.ToString();
							if ((Convert.ToByte(channels) & 4)==4) strCurrentLine += "\t" + mes.accZ.ToString();
							if ((Convert.ToByte(channels) & 8)==8) strCurrentLine += "\t" + mes.angularRateX.ToString();
							if ((Convert.ToByte(channels) & 16)==16) strCurrentLine += "\t" + mes.angularRateY.ToString();
							if ((Convert.ToByte(channels) & 32)==32) strCurrentLine += "\t" + mes.angularRateZ.ToString();
							writer.Write(strCurrentLine + "\r\n");
						}

						return true;
					}
					catch
					{
					}
                }
            }
			return false;
		}

		public static bool SaveExcelOpenXML(string filename, Acquisition acquisition, int channels)
		{
			// Excel 2007 and later: 1048576 rows per sheet
			return SaveWorkbook(filename, acquisition, channels, ExcelVersion.Version2007, 1048576);
        }

		public static bool SaveExcel(string filename, Acquisition acquisition, int channels)
		{
			// Excel 97-2003: 65536 rows per sheet
			return SaveWorkbook(filename, acquisition, channels, ExcelVersion.Version97to2003, 65536);
        }

		/// <summary>
		/// Builds a Spire.Xls workbook. The default sheets are removed, then "Data" gets a header
		/// in row 1 and one row per measure from row 2. There is no catch. On success it returns
		/// true, even with no measures, which leaves a header-only sheet.
		/// </summary>
		private static bool SaveWorkbook(string filename, Acquisition acquisition, int channels, ExcelVersion version, int maxRows)
		{
			Workbook wb = new Workbook();
			wb.Worksheets.Clear();
			wb.Version = version;

			Worksheet ws = wb.Worksheets.Add("Data");
			WriteHeader(ws, channels);

			int row = 2;
			int sheetIndex = 1;
			int col;
			TimeSpan elapsedTime;
			foreach (Measure mes in acquisition.Measures)
			{
				// Sheet full: continue on a new one
				if (row == maxRows + 1)
				{
					// A sheet holds its header plus maxRows - 1 data rows. With 65536, measure
					// number 65536 starts sheet Data2 at row 2, and later sheets follow as Data3,
					// Data4 and so on, each with its own header.
					sheetIndex++;
					ws = wb.Worksheets.Add("Data" + sheetIndex.ToString());
					WriteHeader(ws, channels);
					row = 2;
				}

				elapsedTime = mes.TimeStamp - acquisition.GetStartingTime();
				// Time is stored as a number of seconds: 20345000 ticks / 1e7 = 2.0345, rounded to
				// four decimals to match the display format.
				ws.Range["A" + row.ToString()].NumberValue = Math.Round(elapsedTime.Ticks / 1e7, 4);
				ws.Range["A" + row.ToString()].Style.NumberFormat = "0.0000";

				// Channel columns start at B and advance only past columns that were written, so
				// they stay packed in header order.
				col = 2;
				if ((Convert.ToByte(channels) & 1)==1) {WriteNumber(ws, row, col, mes.accX);col++;}
				if ((Convert.ToByte(channels) & 2)==2) {WriteNumber(ws, row, col, mes.accY);col++;}
				if ((Convert.ToByte(channels) & 4)==4) {WriteNumber(ws, row, col, mes.accZ);col++;}
				if ((Convert.ToByte(channels) & 8)==8) {WriteNumber(ws, row, col, mes.angularRateX);col++;}
				if ((Convert.ToByte(channels) & 16)==16) {WriteNumber(ws, row, col, mes.angularRateY);col++;}
				if ((Convert.ToByte(channels) & 32)==32) {WriteNumber(ws, row, col, mes.angularRateZ);}
				row++;
			}

			// Autofit columns of the last sheet
			col = 2;
			if ((Convert.ToByte(channels) & 1)==1) {ws.AutoFitColumn(col);col++;}
			if ((Convert.ToByte(channels) & 2)==2) {ws.AutoFitColumn(col);col++;}
			if ((Convert.ToByte(channels) & 4)==4) {ws.AutoFitColumn(col);col++;}
			if ((Convert.ToByte(channels) & 8)==8) {ws.AutoFitColumn(col);col++;}
			if ((Convert.ToByte(channels) & 16)==16) {ws.AutoFitColumn(col);col++;}
			if ((Convert.ToByte(channels) & 32)==32) {ws.AutoFitColumn(col);}

			wb.SaveToFile(filename, version);
			return true;
		}

		private static void WriteHeader(Worksheet ws, int channels)
		{
			// Range[row, col] is 1-based, so column 2 is B, next to the time in A.
			ws.Range["A1"].Value = "Time elapsed";
			int col = 2;
			if ((Convert.ToByte(channels) & 1)==1) {ws.Range[1, col].Value = "Acceleration x";col++;}
			if ((Convert.ToByte(channels) & 2)==2) {ws.Range[1, col].Value = "Acceleration y";col++;}
			if ((Convert.ToByte(channels) & 4)==4) {ws.Range[1, col].Value = "Acceleration z";col++;}
			if ((Convert.ToByte(channels) & 8)==8) {ws.Range[1, col].Value = "Omega x";col++;}
			if ((Convert.ToByte(channels) & 16)==16) {ws.Range[1, col].Value = "Omega y";col++;}
			if ((Convert.ToByte(channels) & 32)==32) {ws.Range[1, col].Value = "Omega z";}
		}

		private static void WriteNumber(Worksheet ws, int row, int col, double value)
		{
			// The value is stored as a number, not text, and only its display is limited to four
			// decimals.
			ws.Range[row, col].NumberValue = value;
			ws.Range[row, col].NumberFormat = "0.0000";
		}

		/// <summary>
		/// Same layout as SaveText but comma-separated, with a period forced as the decimal mark.
		/// The time is joined with ".", and any comma in a value is replaced by ".", so a
		/// comma-decimal culture cannot add extra columns.
		/// </summary>
		public static bool SaveCSVComa(Stream fluxDonnees, Acquisition acquisition, int channels)
		{
            if (fluxDonnees != null)
            {
                using (StreamWriter writer = new StreamWriter(fluxDonnees, Encoding.UTF8))
                {
                    try
                    {
                        TimeSpan elapsedTime;
                        string strMicro;
                        string strCurrentLine;

                        strCurrentLine = @"Time elapsed ";	// 13 characters;
						if ((Convert.ToByte(channels) & 1)==1) strCurrentLine += ",Acceleration x ";		// 15 characters
						if ((Convert.ToByte(channels) & 2)==2) strCurrentLine += ",Acceleration y ";
						if ((Convert.ToByte(channels) & 4)==4) strCurrentLine += ",Acceleration z ";
						if ((Convert.ToByte(channels) & 8)==8) strCurrentLine += ",Omega x ";		// 9 characters
						if ((Convert.ToByte(channels) & 16)==16) strCurrentLine += ",Omega y ";
						if ((Convert.ToByte(channels) & 32)==32) strCurrentLine += ",Omega z ";
						writer.Write(strCurrentLine + "\r\n");

						long lElapsedMicroSec;
						foreach (Measure mes in acquisition.Measures) 
						{
							elapsedTime = mes.TimeStamp - acquisition.GetStartingTime();

							if (elapsedTime.Milliseconds < 1) strMicro = "000";
							else if (elapsedTime.Milliseconds < 10) strMicro = "00";
							else if (elapsedTime.Milliseconds < 100) strMicro = "0";
							else strMicro = "";

							lElapsedMicroSec = elapsedTime.Ticks/10;
							strCurrentLine = System.Math.Floor((decimal)lElapsedMicroSec / 1000000).ToString() + "." + strMicro
								+ Math.Round((decimal)((lElapsedMicroSec % 1000000)/100)).ToString();

							if ((Convert.ToByte(channels) & 1)==1) strCurrentLine += "," + mes.accX.ToString().Replace(",",".");
							if ((Convert.ToByte(channels) & 2)==2) strCurrentLine += "," + mes.accY.ToString().Replace(",",".");
							if ((Convert.ToByte(channels) & 4)==4) strCurrentLine += "," + mes.accZ.ToString().Replace(",",".");
							if ((Convert.ToByte(channels) & 8)==8) strCurrentLine += "," + mes.angularRateX.ToString().Replace(",",".");
							if ((Convert.ToByte(channels) & 16)==16) strCurrentLine += "," + mes.angularRateY.ToString().Replace(",",".");
							if ((Convert.ToByte(channels) & 32)==32) strCurrentLine += "," + mes.angularRateZ.ToString().Replace(",",".");
							writer.Write(strCurrentLine + "\r\n");
						}

						return true;
					}
					catch
					{
					}
                }
            }
			return false;
		}

		/// <summary>
		/// Same as SaveText except the separator is a semicolon. The time keeps "," as its decimal
		/// mark and values follow the current culture, so a comma decimal mark does not clash with
		/// the separator.
		/// </summary>
		public static bool SaveCSVSemiColon(Stream fluxDonnees, Acquisition acquisition, int channels)
		{
            if (fluxDonnees != null)
            {
                using (StreamWriter writer = new StreamWriter(fluxDonnees, Encoding.UTF8))
                {
                    try
                    {
                        TimeSpan elapsedTime;
                        string strMicro;
                        string strCurrentLine;

                        strCurrentLine = @"Time elapsed ";	// 13 characters;
						if ((Convert.ToByte(channels) & 1)==1) strCurrentLine += ";Acceleration x ";		// 15 characters
						if ((Convert.ToByte(channels) & 2)==2) strCurrentLine += ";Acceleration y ";
						if ((Convert.ToByte(channels) & 4)==4) strCurrentLine += ";Acceleration z ";
						if ((Convert.ToByte(channels) & 8)==8) strCurrentLine += ";Omega x ";		// 9 characters
						if ((Convert.ToByte(channels) & 16)==16) strCurrentLine += ";Omega y ";
						if ((Convert.ToByte(channels) & 32)==32) strCurrentLine += ";Omega z ";
						writer.Write(strCurrentLine + "\r\n");

						long lElapsedMicroSec;
						foreach (Measure mes in acquisition.Measures) 
						{
							elapsedTime = mes.TimeStamp - acquisition.GetStartingTime();

							if (elapsedTime.Milliseconds < 1) strMicro = "000";
							else if (elapsedTime.Milliseconds < 10) strMicro = "00";
							else if (elapsedTime.Milliseconds < 100) strMicro = "0";
							else strMicro = "";

							lElapsedMicroSec = elapsedTime.Ticks/10;
							strCurrentLine = System.Math.Floor((decimal)lElapsedMicroSec / 1000000).ToString() + "," + strMicro
								+ Math.Round((decimal)((lElapsedMicroSec % 1000000)/100)).ToString();

							if ((Convert.ToByte(channels) & 1)==1) strCurrentLine += ";" + mes.accX.ToString();
							if ((Convert.ToByte(channels) & 2)==2) strCurrentLine += ";" + mes.accY.ToString();
							if ((Convert.ToByte(channels) & 4)==4) strCurrentLine += ";" + mes.accZ.ToString();
							if ((Convert.ToByte(channels) & 8)==8) strCurrentLine += ";" + mes.angularRateX.ToString();
							if ((Convert.ToByte(channels) & 16)==16) strCurrentLine += ";" + mes.angularRateY.ToString();
							if ((Convert.ToByte(channels) & 32)==32) strCurrentLine += ";" + mes.angularRateZ.ToString();
							writer.Write(strCurrentLine + "\r\n");
						}

						return true;
					}
					catch
					{
					}
                }
            }
			return false;
		}
	}
}
