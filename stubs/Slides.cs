// 替身：Aspose.Slides 中 src/ 调用的成员。
// LibreOffice 把演示文稿排成 PDF（一页一张幻灯片）并转出 .ppt，qpdf 留下所要的幻灯片，pdftoppm 画出缩略图。
using System.IO;
using System.Linq;
using AsposeStubs;

namespace Aspose.Slides
{
    public class LoadOptions
    {
        public string Password { get; set; }
    }

    public class Presentation
    {
        private readonly string strFile;
        private string strPdf;

        /// <summary>
        /// loadOptions is ignored, so the password never reaches LibreOffice; Aspose.Slides opens a
        /// protected presentation with it.
        /// </summary>
        public Presentation(string path, LoadOptions loadOptions)
        {
            strFile = Tool.CopyIn(path, "slides" + Path.GetExtension(path).ToLower());
        }

        /// <summary>
        ///     从流的当前位置读
        /// </summary>
        public Presentation(Stream stream)
        {
            strFile = Tool.CopyIn(stream, "slides.pptx");
        }

        /// <summary>
        ///     LibreOffice 的 PDF，一页一张幻灯片
        /// </summary>
        internal string Pdf => strPdf ?? (strPdf = Tool.Office(strFile, "pdf"));

        public SlideCollection Slides => new SlideCollection(this);

        public void Save(string path, Export.SaveFormat format)
        {
            File.Copy(format == Export.SaveFormat.Pdf ? Pdf : Tool.Office(strFile, "ppt"), path, true);
        }

        /// <summary>
        ///     只含所给幻灯片（从 1 起）的 PDF
        /// </summary>
        public void Save(string path, int[] slides, Export.SaveFormat format)
        {
            var file = Path.Combine(Tool.NewDir(), "slides.pdf");
            Tool.Run("qpdf", "--empty", "--pages", Pdf, string.Join(",", slides.Select(n => n.ToString())), "--", file);
            File.Copy(file, path, true);
        }
    }

    public class SlideCollection
    {
        private readonly Presentation presentation;

        internal SlideCollection(Presentation presentation) { this.presentation = presentation; }

        public int Count => Tool.PdfPages(presentation.Pdf);

        public Slide this[int index] => new Slide(presentation, index + 1);
    }

    public class Slide
    {
        private readonly Presentation presentation;
        private readonly int nNumber;

        internal Slide(Presentation presentation, int number)
        {
            this.presentation = presentation;
            nNumber = number;
        }

        /// <summary>
        ///     以 72 x scaleX dpi 画出
        /// </summary>
        public Picture GetThumbnail(float scaleX, float scaleY)
        {
            // scaleY is ignored and both axes use scaleX, whereas Aspose.Slides scales the height
            // by scaleY.
            return new Picture(Tool.Ppm(presentation.Pdf, nNumber, 72 * scaleX, "png"));
        }
    }
}

namespace Aspose.Slides.Export
{
    public enum SaveFormat { Pdf, Ppt }
}
