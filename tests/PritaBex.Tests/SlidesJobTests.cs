/*
 * Checks PowerPoint handling on slides that LibreOffice imports from the three-page PDF: slide
 * counts, trial and VIP PDFs, slide pictures, and conversion from PDF to .ppt.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace PritaBex.Tests
{
    public class SlidesJobTests
    {
        /// <summary>
        ///     三张幻灯片（LibreOffice 从三页 PDF 做成）
        /// </summary>
        private static readonly string strPptx = Cli.Office(Cli.Pdf3.Value, "pptx", "impress_pdf_import");
        /// <summary>
        /// Static fields initialise in the order they appear in the text, so strPptx exists before
        /// it is converted to .ppt.
        /// </summary>
        private static readonly string strPpt = Cli.Office(strPptx, "ppt");

        private static string Input(string ext) => ext == ".pptx" ? strPptx : strPpt;

        [Theory]
        [InlineData(".pptx")]
        [InlineData(".ppt")]
        public void PageCountIsTheSlides(string ext)
        {
            // Type 0 counts slides as pages, three for both formats.
            Assert.Equal(3, Cli.Run("0", Input(ext)));
        }

        [Theory]
        [InlineData("13", ".pptx")]
        [InlineData("16", ".ppt")]
        public void TrialPdfHoldsSlideOneOnly(string type, string ext)
        {
            Assert.Equal(0, Cli.Run(type, Input(ext), Cli.At("slides" + type + ".pdf"), "2-3"));
            Assert.Contains("Page one", Assert.Single(Cli.Pages(Cli.At("slides" + type + ".pdf"))));
        }

        [Fact]
        public void VipRangeKeepsItsSlides()
        {
            // With VIP the range 2-3 yields exactly slides two and three.
            Assert.Equal(0, Cli.RunVip("13", strPptx, Cli.At("sliderange.pdf"), "2-3"));
            Cli.AssertPagesTwoAndThree(Cli.At("sliderange.pdf"));
        }

        [Theory]
        [InlineData("21", ".pptx", ".png")]
        [InlineData("22", ".ppt", ".jpg")]
        [InlineData("23", ".pptx", ".bmp")]
        public void SlideOneBecomesAPictureAtTwiceItsSize(string type, string ext, string imageExt)
        {
            Assert.Equal(0, Cli.Run(type, Input(ext), Cli.At("slideimg" + type + imageExt), "1-3"));
            // The width is allowed a small range to absorb rounding of the slide width drawn at
            // twice its size.
            Assert.InRange(Cli.Width(Cli.At("slideimg" + type + "_1" + imageExt)), 1189, 1192);
            Assert.False(File.Exists(Cli.At("slideimg" + type + "_2" + imageExt)));
        }

        [Fact]
        public void PdfToPptIsAPowerPoint97FileWithASlide()
        {
            Assert.Equal(0, Cli.Run("6", Cli.Pdf3.Value, Cli.At("pdf6.ppt"), "1-3"));
            // The .ppt written from the PDF reopens through the program itself as one slide,
            // because the trial kept only the first page.
            Assert.Equal(1, Cli.Run("0", Cli.At("pdf6.ppt")));
            Assert.Contains("Page one", Cli.Pages(Cli.Office(Cli.At("pdf6.ppt"), "pdf"))[0]);
            // The file type is checked by its first four bytes rather than by its extension.
            Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, File.ReadAllBytes(Cli.At("pdf6.ppt")).Take(4));
        }
    }
}
