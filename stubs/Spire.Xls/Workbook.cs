// Stand-in for Spire.Xls, which NuGet does not serve: the workbook is kept in memory and written
// with NPOI, as .xlsx (ExcelVersion.Version2007) or Excel 97-2003 .xls (ExcelVersion.Version97to2003).
// Only the members that SaveData calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Spire.Xls
{
    public enum ExcelVersion
    {
        Version97to2003,
        Version2007
    }

    public class Workbook
    {
        /// <summary>
        /// Starts with no worksheets, unlike Spire.Xls, whose new Workbook already holds three
        /// default sheets.
        /// </summary>
        private readonly WorksheetsCollection _worksheets = new WorksheetsCollection();

        public WorksheetsCollection Worksheets
        {
            get { return _worksheets; }
        }

        public ExcelVersion Version { get; set; }

        public void SaveToFile(string fileName, ExcelVersion version)
        {
            IWorkbook workbook = version == ExcelVersion.Version97to2003 ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
            Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();
            foreach (Worksheet worksheet in _worksheets)
            {
                ISheet sheet = workbook.CreateSheet(worksheet.Name);
                foreach (KeyValuePair<Tuple<int, int>, CellRange> pair in worksheet.Cells.OrderBy(c => c.Key.Item1))
                {
                    CellRange range = pair.Value;
                    IRow row = sheet.GetRow(range.Row - 1) ?? sheet.CreateRow(range.Row - 1);
                    ICell cell = row.CreateCell(range.Column - 1);
                    if (range.Value != null)
                    {
                        cell.SetCellValue(range.Value);
                    }
                    else
                    {
                        cell.SetCellValue(range.NumberValue);
                    }
                    if (range.NumberFormat != null)
                    {
                        ICellStyle style;
                        if (!styles.TryGetValue(range.NumberFormat, out style))
                        {
                            style = workbook.CreateCellStyle();
                            style.DataFormat = workbook.CreateDataFormat().GetFormat(range.NumberFormat);
                            styles.Add(range.NumberFormat, style);
                        }
                        cell.CellStyle = style;
                    }
                }
                foreach (int column in worksheet.AutoFitColumns)
                {
                    AutoFit(sheet, worksheet, column);
                }
            }
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(stream);
            }
        }

        /// <summary>
        /// Sizes the column with NPOI, or from the length of its cells' text where NPOI cannot
        /// measure fonts.
        /// </summary>
        private static void AutoFit(ISheet sheet, Worksheet worksheet, int column)
        {
            try
            {
                sheet.AutoSizeColumn(column - 1);
            }
            catch (Exception)
            {
                int characters = worksheet.Cells.Values.Where(c => c.Column == column).Select(c => c.Text.Length).DefaultIfEmpty(8).Max();
                sheet.SetColumnWidth(column - 1, Math.Min(255, characters + 2) * 256);
            }
        }
    }

    public class WorksheetsCollection : List<Worksheet>
    {
        public Worksheet Add(string sheetName)
        {
            Worksheet worksheet = new Worksheet(sheetName);
            Add(worksheet);
            return worksheet;
        }
    }

    public class Worksheet
    {
        internal readonly Dictionary<Tuple<int, int>, CellRange> Cells = new Dictionary<Tuple<int, int>, CellRange>();
        internal readonly List<int> AutoFitColumns = new List<int>();

        internal Worksheet(string name)
        {
            Name = name;
            Range = new CellRange(this, 0, 0);
        }

        public string Name { get; private set; }

        /// <summary>Gives the cells by address ("A1") or by row and column, both from 1.</summary>
        public CellRange Range { get; private set; }

        public void AutoFitColumn(int column)
        {
            // Only records the column; it is fitted in SaveToFile from the cells' contents at that
            // time, whereas Spire.Xls fits the column when AutoFitColumn is called.
            AutoFitColumns.Add(column);
        }

        internal CellRange Cell(int row, int column)
        {
            Tuple<int, int> key = Tuple.Create(row, column);
            CellRange cell;
            if (!Cells.TryGetValue(key, out cell))
            {
                cell = new CellRange(this, row, column);
                Cells.Add(key, cell);
            }
            return cell;
        }
    }

    public class CellRange
    {
        private readonly Worksheet _worksheet;
        private string _value;
        private double _numberValue;

        internal CellRange(Worksheet worksheet, int row, int column)
        {
            _worksheet = worksheet;
            Row = row;
            Column = column;
            Style = new CellStyle(this);
        }

        internal int Row { get; private set; }
        internal int Column { get; private set; }

        public CellRange this[string name]
        {
            get
            {
                string letters = new string(name.TakeWhile(char.IsLetter).ToArray()).ToUpperInvariant();
                int column = letters.Aggregate(0, (total, letter) => total * 26 + letter - 'A' + 1);
                return _worksheet.Cell(int.Parse(name.Substring(letters.Length)), column);
            }
        }

        public CellRange this[int row, int column]
        {
            get { return _worksheet.Cell(row, column); }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public double NumberValue
        {
            get { return _numberValue; }
            set { _numberValue = value; _value = null; }
        }

        public string NumberFormat { get; set; }

        public CellStyle Style { get; private set; }

        internal string Text
        {
            get { return _value ?? _numberValue.ToString(NumberFormat ?? "G"); }
        }
    }

    public class CellStyle
    {
        private readonly CellRange _cell;

        internal CellStyle(CellRange cell)
        {
            _cell = cell;
        }

        public string NumberFormat
        {
            get { return _cell.NumberFormat; }
            set { _cell.NumberFormat = value; }
        }
    }
}
