/*
 * Runs the program on generated .xlsx and .xls workbooks and checks page counts, trial and VIP PDF
 * output, and per-sheet pictures; it also converts the three-page PDF into a workbook. Each
 * workbook holds three sheets that carry their own names as text, so a page can be traced back to
 * its sheet.
 */
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace PritaBex.Tests
{
    public class ExcelJobTests
    {
        /// <summary>
        /// Built once, when the class is first used; both formats carry the same three sheets, so
        /// each theory can compare the two.
        /// </summary>
        private static readonly string strXlsx = Book(new XSSFWorkbook(), "book.xlsx");
        private static readonly string strXls = Book(new HSSFWorkbook(), "book.xls");

        /// <summary>
        ///     三张表 Alpha、Beta、Gamma，各有一格文字
        /// </summary>
        private static string Book(IWorkbook book, string name)
        {
            foreach (var sheet in new[] { "Alpha", "Beta", "Gamma" })
                book.CreateSheet(sheet).CreateRow(0).CreateCell(0).SetCellValue(sheet + " cell");
            using (var stream = File.Create(Cli.At(name)))
                book.Write(stream);
            return Cli.At(name);
        }

        private static string Input(string ext) => ext == ".xlsx" ? strXlsx : strXls;

        [Theory]
        [InlineData(".xlsx")]
        [InlineData(".xls")]
        public void PageCountIsTheSheets(string ext)
        {
            // Type 0 returns the page count as the exit code, and for a workbook the count is its
            // sheets.
            Assert.Equal(3, Cli.Run("0", Input(ext)));
        }

        [Theory]
        [InlineData("12", ".xlsx")]
        [InlineData("15", ".xls")]
        public void TrialPdfHoldsTheFirstSheetOnly(string type, string ext)
        {
            // Without VIP the range 2-3 is not honoured: the PDF keeps exactly one page, and that
            // page is the first sheet.
            Assert.Equal(0, Cli.Run(type, Input(ext), Cli.At("sheets" + type + ".pdf"), "2-3"));
            Assert.Equal("Alpha cell", Assert.Single(Cli.Pages(Cli.At("sheets" + type + ".pdf"))).Trim());
        }

        [Fact]
        public void VipRangeKeepsItsSheets()
        {
            // With VIP the same range yields sheets two and three in order, and nothing else.
            Assert.Equal(0, Cli.RunVip("12", strXlsx, Cli.At("sheetrange.pdf"), "2-3"));
            var pages = Cli.Pages(Cli.At("sheetrange.pdf"));
            Assert.Equal(new[] { "Beta cell", "Gamma cell" }, new[] { pages[0].Trim(), pages[1].Trim() });
            Assert.Equal(2, pages.Length);
        }

        [Theory]
        [InlineData("21", ".xlsx", ".png")]
        [InlineData("22", ".xls", ".jpg")]
        [InlineData("23", ".xlsx", ".bmp")]
        public void SheetBecomesAPictureNamedAfterIt(string type, string ext, string imageExt)
        {
            // The pictures take the sheet name as a suffix, so sheetimg21.png gives
            // sheetimg21_Alpha.png; no Beta picture exists even though the range asked for 1-3.
            Assert.Equal(0, Cli.Run(type, Input(ext), Cli.At("sheetimg" + type + imageExt), "1-3"));
            Assert.True(Cli.Width(Cli.At("sheetimg" + type + "_Alpha" + imageExt)) > 500);
            Assert.False(File.Exists(Cli.At("sheetimg" + type + "_Beta" + imageExt)));
        }

        [Theory]
        [InlineData("2", ".xlsx")]
        [InlineData("5", ".xls")]
        public void PdfToExcelHoldsThePageLines(string type, string ext)
        {
            // A PDF turned into a workbook keeps only the first page, which becomes one sheet
            // whose first cell holds that page's line.
            Assert.Equal(0, Cli.Run(type, Cli.Pdf3.Value, Cli.At("pdfsheet" + type + ext), "1-3"));
            using (var stream = File.OpenRead(Cli.At("pdfsheet" + type + ext)))
            {
                var book = WorkbookFactory.Create(stream);
                Assert.Equal(1, book.NumberOfSheets);
                Assert.Equal("Page one text", book.GetSheetAt(0).GetRow(0).GetCell(0).StringCellValue);
            }
        }
    }
}
