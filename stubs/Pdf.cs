// 替身：Aspose.Pdf 中 src/ 调用的成员。
// 工作交给 qpdf（解密、加密、取页、合并）、poppler-utils（pdftoppm、pdftotext、pdfimages）、
// Ghostscript（压缩图片）、img2pdf（图片成页）、LibreOffice（PDF 转 Word / PowerPoint，文字成页）与 NPOI（PDF 转 Excel）。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using AsposeStubs;
using NPOI.XSSF.UserModel;

namespace Aspose.Pdf
{
    public enum SaveFormat { Doc, DocX, Pptx, Excel }

    public enum CryptoAlgorithm { RC4x128 }

    /// <summary>
    ///     权限：src/ 只用 default(Permissions)，即什么都不允许
    /// </summary>
    [Flags]
    public enum Permissions { }

    public class PptxSaveOptions { }

    public class Document
    {
        private string strPassword;
        private string strUser, strOwner;
        private bool bDecrypted;

        public PageCollection Pages { get; } = new PageCollection();
        public PageInfo PageInfo { get; } = new PageInfo();

        public Document() { }

        public Document(Stream stream) : this(Tool.CopyIn(stream, "in.pdf"), "") { }

        public Document(string path) : this(path, "") { }

        /// <summary>
        ///     解密后的工作副本；记住加密输入的密码
        /// </summary>
        public Document(string path, string password)
        {
            var file = Tool.CopyIn(path, "in.pdf");
            var plain = Path.Combine(Path.GetDirectoryName(file), "plain.pdf");
            Tool.Run("qpdf", "--password=" + password, "--decrypt", file, plain);
            if (!Tool.Run("qpdf", "--password=" + password, "--show-encryption", file).Contains("not encrypted"))
                strPassword = password;
            Load(plain);
        }

        private void Load(string file)
        {
            Pages.list.Clear();
            for (var i = 1; i <= Tool.PdfPages(file); i++)
                Pages.list.Add(new Page { strFile = file, nNumber = i });
        }

        public void Decrypt() { bDecrypted = true; }

        /// <summary>
        /// permissions and cryptoAlgorithm are ignored: Write always encrypts with 128-bit RC4 and
        /// denies every permission, and a null owner password falls back to the user one, whereas
        /// Aspose applies the arguments given.
        /// </summary>
        public void Encrypt(string userPassword, string ownerPassword, Permissions permissions, CryptoAlgorithm cryptoAlgorithm)
        {
            strUser = userPassword;
            strOwner = ownerPassword;
        }

        /// <summary>
        ///     把各页写成一个 PDF；新页先排版（图片用 img2pdf，文字用 LibreOffice）
        /// </summary>
        private string Write(bool bEncrypt)
        {
            var dir = Tool.NewDir();
            var args = new List<string> { "--empty", "--pages" };
            foreach (var page in Pages)
            {
                if (page.strFile != null)
                {
                    args.Add(page.strFile);
                    args.Add(page.nNumber.ToString());
                    continue;
                }
                var laid = Layout(page, dir);
                args.Add(laid);
                args.Add("1-z");
            }
            var file = Path.Combine(dir, "out.pdf");
            args.Add("--");
            args.Add(file);
            Tool.Run("qpdf", args.ToArray());
            var user = strUser ?? (bDecrypted || string.IsNullOrEmpty(strPassword) ? null : strPassword);
            if (!bEncrypt || user == null)
                return file;
            var secured = Path.Combine(dir, "secured.pdf");
            Tool.Run("qpdf", "--allow-weak-crypto", "--encrypt", user, strOwner ?? user, "128", "--use-aes=n", "--print=none", "--modify=none",
                "--extract=n", "--annotate=n", "--form=n", "--modify-other=n", "--assemble=n", "--", file, secured);
            return secured;
        }

        private string Layout(Page page, string dir)
        {
            var file = Path.Combine(dir, "new" + Directory.GetFiles(dir).Length + ".pdf");
            // A new page yields only its first Image or, when it has none, its text fragments
            // joined with nothing between them and set by LibreOffice, while Aspose lays out every
            // paragraph in order.
            var image = page.Paragraphs.list.OfType<Image>().FirstOrDefault();
            if (image != null)
            {
                var png = file + ".png";
                using (var source = new Bitmap(image.ImageStream))
                using (var plain = new Bitmap(source.Width, source.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                {
                    using (var g = Graphics.FromImage(plain))
                    {
                        g.Clear(Color.White);
                        g.DrawImage(source, 0, 0, source.Width, source.Height);
                    }
                    plain.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                }
                var args = new List<string> { "-o", file, png };
                // Margin is never read, so img2pdf fits the image to the whole page, while Aspose
                // places it inside the page margins.
                if (PageInfo.Width > 0 && PageInfo.Height > 0)
                    args.InsertRange(0, new[] { "--pagesize", PageInfo.Width + "ptx" + PageInfo.Height + "pt" });
                Tool.Run("img2pdf", args.ToArray());
                return file;
            }
            var txt = file + ".txt";
            File.WriteAllText(txt, string.Concat(page.Paragraphs.list.OfType<Text.TextFragment>().Select(t => t.strText)));
            return Tool.Office(txt, "pdf");
        }

        public void Save(string path)
        {
            File.Copy(Write(true), path, true);
        }

        public void Save(Stream stream)
        {
            Tool.CopyOut(Write(true), stream);
        }

        public void Save(string path, SaveFormat format)
        {
            using (var fs = File.Create(path))
                Save(fs, format);
        }

        public void Save(string path, PptxSaveOptions options)
        {
            Save(path, SaveFormat.Pptx);
        }

        /// <summary>
        ///     Word、PowerPoint 由 LibreOffice 导入 PDF；Excel 由 NPOI 写入每页文字（一页一表，一行一行，两个以上空格分格）
        /// </summary>
        public void Save(Stream stream, SaveFormat format)
        {
            var pdf = Write(false);
            if (format == SaveFormat.Doc || format == SaveFormat.DocX)
                Tool.CopyOut(Tool.Office(pdf, format == SaveFormat.Doc ? "doc" : "docx", "writer_pdf_import"), stream);
            else if (format == SaveFormat.Pptx)
                Tool.CopyOut(Tool.Office(pdf, "pptx", "impress_pdf_import"), stream);
            else
            {
                var book = new XSSFWorkbook();
                for (var i = 1; i <= Tool.PdfPages(pdf); i++)
                {
                    var sheet = book.CreateSheet("Sheet" + i);
                    var lines = Tool.Text(pdf, i).TrimEnd('\f', '\n').Split('\n');
                    for (var r = 0; r < lines.Length; r++)
                    {
                        var row = sheet.CreateRow(r);
                        // Cells come only from runs of two or more spaces in pdftotext's layout
                        // text, so "Name   Age" gives two cells and "total due" one. Aspose
                        // rebuilds tables from the page contents instead.
                        var cells = Regex.Split(lines[r].Trim(), " {2,}");
                        for (var c = 0; c < cells.Length; c++)
                            row.CreateCell(c).SetCellValue(cells[c]);
                    }
                }
                var bytes = new MemoryStream();
                book.Write(bytes, true);
                bytes.WriteTo(stream);
            }
        }

        /// <summary>
        ///     压缩图片用 Ghostscript 按 ImageQuality 重新编码为 JPEG；其余选项用 qpdf 合并、压缩对象流
        /// </summary>
        public void OptimizeResources(Optimization.OptimizationOptions options)
        {
            var file = Write(false);
            var dir = Path.GetDirectoryName(file);
            if (options.ImageCompressionOptions.CompressImages)
            {
                var q = options.ImageCompressionOptions.ImageQuality;
                // Aspose reads ImageQuality as a JPEG quality; here it becomes a Ghostscript
                // QFactor. 75 gives (200 - 150) / 100 = 0.5, 25 gives 50 / 25 = 2, and 100 gives
                // 0, which is raised to the 0.05 floor.
                var factor = Math.Max(0.05, q < 50 ? 50.0 / q : (200 - 2.0 * q) / 100).ToString(System.Globalization.CultureInfo.InvariantCulture);
                var dict = "<< /QFactor " + factor + " /Blend 1 /HSamples [1 1 1 1] /VSamples [1 1 1 1] >>";
                var jpeg = Path.Combine(dir, "jpeg.pdf");
                Tool.Run("gs", "-q", "-dNOPAUSE", "-dBATCH", "-dSAFER", "-sDEVICE=pdfwrite", "-dPassThroughJPEGImages=false",
                    "-dAutoFilterColorImages=false", "-dAutoFilterGrayImages=false", "-dColorImageFilter=/DCTEncode", "-dGrayImageFilter=/DCTEncode",
                    "-sOutputFile=" + jpeg, "-c", "<< /ColorImageDict " + dict + " /GrayImageDict " + dict + " >> setdistillerparams", "-f", file);
                file = jpeg;
            }
            // Any of the three flags runs the same qpdf rewrite into object streams with
            // recompressed data. Duplicate streams are not merged the way Aspose's
            // LinkDuplcateStreams does.
            if (options.LinkDuplcateStreams || options.RemoveUnusedObjects || options.RemoveUnusedStreams)
            {
                var packed = Path.Combine(dir, "packed.pdf");
                Tool.Run("qpdf", "--object-streams=generate", "--compress-streams=y", "--recompress-flate", file, packed);
                file = packed;
            }
            // Pages are rebuilt from the rewritten file, so Page objects taken earlier still point
            // at the old copy.
            Load(file);
        }
    }

    public class PageCollection : IEnumerable<Page>
    {
        internal readonly List<Page> list = new List<Page>();

        public int Count => list.Count;

        /// <summary>
        ///     从 1 起的页
        /// </summary>
        public Page this[int index] => list[index - 1];

        public void Delete(int[] pages)
        {
            foreach (var n in pages.OrderByDescending(n => n))
                list.RemoveAt(n - 1);
        }

        public Page Add(Page page)
        {
            var copy = new Page { strFile = page.strFile, nNumber = page.nNumber };
            copy.Paragraphs.list.AddRange(page.Paragraphs.list);
            list.Add(copy);
            return copy;
        }

        public Page Add()
        {
            var page = new Page();
            list.Add(page);
            return page;
        }

        public IEnumerator<Page> GetEnumerator() => list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }

    public class Page
    {
        /// <summary>
        ///     所在的工作副本与页码；新页为 null
        /// </summary>
        internal string strFile;
        internal int nNumber;
        private Resources resources;

        public Paragraphs Paragraphs { get; } = new Paragraphs();

        public Resources Resources => resources ?? (resources = new Resources(this));
    }

    public class Paragraphs
    {
        internal readonly List<BaseParagraph> list = new List<BaseParagraph>();

        public void Add(BaseParagraph paragraph) { list.Add(paragraph); }
    }

    public abstract class BaseParagraph { }

    public class Image : BaseParagraph
    {
        public Stream ImageStream { get; set; }
    }

    public class PageInfo
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public MarginInfo Margin { get; } = new MarginInfo();
    }

    public class MarginInfo
    {
        public double Left { get; set; }
        public double Right { get; set; }
        public double Top { get; set; }
        public double Bottom { get; set; }
    }

    /// <summary>
    ///     图片的宽与高（System.Drawing）
    /// </summary>
    public class ImageStamp
    {
        public ImageStamp(string path)
        {
            using (var bitmap = new Bitmap(path))
            {
                Width = bitmap.Width;
                Height = bitmap.Height;
            }
        }

        public double Width { get; }
        public double Height { get; }
    }

    public class Resources
    {
        internal Resources(Page page) { Images = new XImageCollection(page); }

        public XImageCollection Images { get; }
    }

    /// <summary>
    ///     页上的图片，由 pdfimages -png 取出
    /// </summary>
    public class XImageCollection
    {
        private readonly List<XImage> list = new List<XImage>();

        internal XImageCollection(Page page)
        {
            var prefix = Path.Combine(Tool.NewDir(), "img");
            var n = page.nNumber.ToString();
            Tool.Run("pdfimages", "-png", "-f", n, "-l", n, page.strFile, prefix);
            foreach (var file in Directory.GetFiles(Path.GetDirectoryName(prefix)).OrderBy(f => f, StringComparer.Ordinal))
                list.Add(new XImage { strFile = file });
        }

        public int Count => list.Count;

        /// <summary>
        ///     从 1 起的图片
        /// </summary>
        public XImage this[int index] => list[index - 1];
    }

    public class XImage
    {
        internal string strFile;

        /// <summary>
        ///     按所给格式重新保存（System.Drawing）
        /// </summary>
        public void Save(Stream stream, System.Drawing.Imaging.ImageFormat format)
        {
            new Picture(strFile).Save(stream, format);
        }
    }
}

namespace Aspose.Pdf.Text
{
    public class TextFragment : BaseParagraph
    {
        internal readonly string strText;

        public TextFragment(string text) { strText = text; }
    }
}

namespace Aspose.Pdf.Devices
{
    public class Resolution
    {
        internal readonly int nDpi;

        public Resolution(int value) { nDpi = value; }
    }

    /// <summary>
    ///     pdftoppm 画页：png、jpeg；bmp 由 PNG 经 System.Drawing 另存
    /// </summary>
    public abstract class ImageDevice
    {
        private readonly Resolution resolution;
        private readonly string strKind;

        internal ImageDevice(Resolution resolution, string strKind)
        {
            this.resolution = resolution;
            this.strKind = strKind;
        }

        public void Process(Page page, Stream output)
        {
            Tool.Picture(page.strFile, page.nNumber, resolution.nDpi, strKind, output);
        }
    }

    public class PngDevice : ImageDevice
    {
        public PngDevice(Resolution resolution) : base(resolution, "png") { }
    }

    public class JpegDevice : ImageDevice
    {
        public JpegDevice(Resolution resolution) : base(resolution, "jpeg") { }
    }

    public class BmpDevice : ImageDevice
    {
        public BmpDevice(Resolution resolution) : base(resolution, "bmp") { }
    }

    /// <summary>
    ///     pdftotext -layout，以 UTF-16LE 写入流
    /// </summary>
    public class TextDevice
    {
        public void Process(Page page, Stream output)
        {
            var bytes = Encoding.Unicode.GetBytes(Tool.Text(page.strFile, page.nNumber));
            output.Write(bytes, 0, bytes.Length);
        }
    }
}

namespace Aspose.Pdf.Optimization
{
    public class OptimizationOptions
    {
        public bool LinkDuplcateStreams { get; set; }
        public bool RemoveUnusedObjects { get; set; }
        public bool RemoveUnusedStreams { get; set; }
        public ImageCompressionOptions ImageCompressionOptions { get; } = new ImageCompressionOptions();
    }

    public class ImageCompressionOptions
    {
        public bool CompressImages { get; set; }
        public int ImageQuality { get; set; }
    }
}

namespace Aspose.Pdf.Facades
{
    /// <summary>
    ///     StartPage 到 EndPage 各页的图片，同 Page.Resources.Images
    /// </summary>
    public class PdfExtractor
    {
        private readonly Document doc;
        private readonly Queue<XImage> images = new Queue<XImage>();

        public PdfExtractor(Document doc) { this.doc = doc; }

        public int StartPage { get; set; }
        public int EndPage { get; set; }

        public void ExtractImage()
        {
            for (var i = StartPage; i <= EndPage; i++)
                for (var k = 1; k <= doc.Pages[i].Resources.Images.Count; k++)
                    images.Enqueue(doc.Pages[i].Resources.Images[k]);
        }

        public bool HasNextImage() => images.Count > 0;

        public void GetNextImage(Stream stream, System.Drawing.Imaging.ImageFormat format)
        {
            images.Dequeue().Save(stream, format);
        }
    }
}
