// 替身：Aspose.Cells 中 src/ 调用的成员。
// 工作簿由 NPOI 读写（WorkbookFactory）；另一种格式与 PDF 由 LibreOffice 转出，工作表的图片由 pdftoppm 画出。
using System.IO;
using AsposeStubs;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Aspose.Cells
{
    public enum SaveFormat { Xlsx, Excel97To2003, Pdf }

    public class LoadOptions
    {
        public string Password { get; set; }
    }

    public class Workbook
    {
        internal readonly IWorkbook book;

        public Workbook(string path, LoadOptions loadOptions)
        {
            using (var stream = File.OpenRead(path))
                book = WorkbookFactory.Create(stream, loadOptions.Password, false);
        }

        /// <summary>
        ///     从流的当前位置读
        /// </summary>
        public Workbook(Stream stream, LoadOptions loadOptions) : this(Tool.CopyIn(stream, "book"), loadOptions) { }

        public WorksheetCollection Worksheets => new WorksheetCollection(this);

        /// <summary>
        ///     NPOI 按工作簿自己的格式写出；另一种格式与 PDF 由 LibreOffice 转出
        /// </summary>
        public void Save(string path, SaveFormat format)
        {
            var file = Write();
            var eOwn = book is HSSFWorkbook ? SaveFormat.Excel97To2003 : SaveFormat.Xlsx;
            if (format != eOwn)
                file = Tool.Office(file, format == SaveFormat.Pdf ? "pdf" : format == SaveFormat.Xlsx ? "xlsx" : "xls");
            File.Copy(file, path, true);
        }

        /// <summary>
        ///     按自己的格式写进临时文件夹
        /// </summary>
        internal string Write()
        {
            var file = Path.Combine(Tool.NewDir(), "book" + (book is HSSFWorkbook ? ".xls" : ".xlsx"));
            using (var stream = File.Create(file))
                book.Write(stream, true);
            return file;
        }
    }

    public class WorksheetCollection
    {
        private readonly Workbook workbook;

        internal WorksheetCollection(Workbook workbook) { this.workbook = workbook; }

        public int Count => workbook.book.NumberOfSheets;

        public Worksheet this[int index] => new Worksheet(workbook, index);

        public void RemoveAt(int index) { workbook.book.RemoveSheetAt(index); }
    }

    public class Worksheet
    {
        internal readonly Workbook workbook;
        /// <summary>
        /// Unlike an Aspose.Cells Worksheet, this one is only a position, so after RemoveAt shifts
        /// the sheets it names whichever sheet now sits there.
        /// </summary>
        internal readonly int nIndex;

        internal Worksheet(Workbook workbook, int index)
        {
            this.workbook = workbook;
            nIndex = index;
        }

        public string Name => workbook.book.GetSheetName(nIndex);
    }
}

namespace Aspose.Cells.Rendering
{
    /// <summary>
    ///     OnePagePerSheet 只设为 false，即通常的分页
    /// </summary>
    public class ImageOrPrintOptions
    {
        public bool OnePagePerSheet { get; set; }
    }

    public class SheetRender
    {
        private readonly Worksheet sheet;

        /// <summary>
        /// The options are ignored, so pages always follow LibreOffice's normal breaks, whereas
        /// Aspose puts a whole sheet on one image when OnePagePerSheet is true.
        /// </summary>
        public SheetRender(Worksheet sheet, ImageOrPrintOptions options) { this.sheet = sheet; }

        /// <summary>
        ///     只留这张表的工作簿副本由 LibreOffice 转成 PDF，第 page 页（从 0 起）由 pdftoppm 画出
        /// </summary>
        public Picture ToImage(int page)
        {
            var file = sheet.workbook.Write();
            IWorkbook copy;
            using (var stream = File.OpenRead(file))
                copy = WorkbookFactory.Create(stream);
            for (var i = copy.NumberOfSheets - 1; i >= 0; i--)
                if (i != sheet.nIndex)
                    copy.RemoveSheetAt(i);
            using (var stream = File.Create(file))
                copy.Write(stream, true);
            return new Picture(Tool.Ppm(Tool.Office(file, "pdf"), page + 1, 96, "png"));
        }
    }
}
