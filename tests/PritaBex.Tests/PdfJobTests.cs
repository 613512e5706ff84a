/*
 * Drives the PDF jobs end to end through Cli: page counts with and without a password, conversion
 * to Word, PowerPoint, images and text, images into PDF, splitting, encryption, decryption, image
 * extraction, merging and compression. Each test writes its own output file name under Cli.Dir and
 * reads the result back with external tools or Cli's readers. Unless RunVip is used, each job
 * keeps only the first page of its input.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace PritaBex.Tests
{
    public class PdfJobTests
    {
        [Fact]
        public void PageCountOfPdfHonoursThePassword()
        {
            Assert.Equal(3, Cli.Run("0", Cli.Pdf3.Value));
            Assert.Equal(3, Cli.Run("0", Cli.SecretPdf.Value, "secret"));
            // A wrong password and a missing password both give the same password error code.
            Assert.Equal(AsposeHelper.QY_PWD_ERR, Cli.Run("0", Cli.SecretPdf.Value, "wrong"));
            Assert.Equal(AsposeHelper.QY_PWD_ERR, Cli.Run("0", Cli.SecretPdf.Value));
        }

        [Fact]
        public void PageCountOfImageIsOne()
        {
            // The file holds no image data at all, yet a count of one page is expected.
            Assert.Equal(1, Cli.Run("0", Cli.Write("one.png", "")));
        }

        [Theory]
        [InlineData("1", "pdf1.docx")]
        [InlineData("4", "pdf4.doc")]
        public void PdfToWordHoldsThePageText(string type, string name)
        {
            Assert.Equal(0, Cli.Run(type, Cli.Pdf3.Value, Cli.At(name), "1-3"));
            // A .doc output is first converted to .docx by LibreOffice so that its document.xml
            // can be read.
            var docx = name.EndsWith(".doc") ? Cli.Office(Cli.At(name), "docx") : Cli.At(name);
            Assert.Contains("Pageonetext", Cli.ZipText(docx, "word/document.xml"));
            Assert.DoesNotContain("Pagetwo", Cli.ZipText(docx, "word/document.xml"));
        }

        [Fact]
        public void PdfToPptxHasASlideWithThePageText()
        {
            Assert.Equal(0, Cli.Run("3", Cli.Pdf3.Value, Cli.At("pdf3.pptx"), "1-3"));
            Assert.Equal("Pageonetext", Cli.ZipText(Cli.At("pdf3.pptx"), "ppt/slides/slide1.xml"));
            Assert.Null(Cli.ZipText(Cli.At("pdf3.pptx"), "ppt/slides/slide2.xml"));
        }

        [Theory]
        [InlineData("7", ".jpg")]
        [InlineData("8", ".png")]
        [InlineData("9", ".bmp")]
        [InlineData("21", ".png")]
        [InlineData("22", ".jpg")]
        [InlineData("23", ".bmp")]
        public void PdfToImageDrawsPageOneAt100Dpi(string type, string ext)
        {
            Assert.Equal(0, Cli.Run(type, Cli.Pdf3.Value, Cli.At("img" + type + ext), "1-3"));
            // Output names get the page number as a suffix; 827 px at 100 dpi means a page 8.27 in
            // wide.
            Assert.Equal(827, Cli.Width(Cli.At("img" + type + "_1" + ext)));
            Assert.False(File.Exists(Cli.At("img" + type + "_2" + ext)));
        }

        [Fact]
        public void PdfToTxtHoldsThePageText()
        {
            Assert.Equal(0, Cli.Run("10", Cli.SecretPdf.Value, Cli.At("pdf10.txt"), "1-3", "secret"));
            Assert.Equal("Page one text", File.ReadAllText(Cli.At("pdf10.txt")).Trim());
        }

        [Theory]
        [InlineData("17", ".jpg")]
        [InlineData("18", ".png")]
        [InlineData("19", ".bmp")]
        public void ImageToPdfIsOnePageOfTheImageSize(string type, string ext)
        {
            // A 120x80 blue image with a red square from (40,20) to (80,60); rendered at 72 dpi, a
            // 120x80 pt page gives 120x80 px, so pixel (60,40) falls inside the red square and
            // (5,5) on blue.
            using (var bitmap = new Bitmap(120, 80))
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Blue);
                g.FillRectangle(Brushes.Red, 40, 20, 40, 40);
                bitmap.Save(Cli.At("picture" + ext), ext == ".jpg" ? ImageFormat.Jpeg : ext == ".png" ? ImageFormat.Png : ImageFormat.Bmp);
            }
            Assert.Equal(0, Cli.Run(type, Cli.At("picture" + ext), Cli.At("picture" + type + ".pdf"), "1-1"));
            // The pdfinfo line is matched including its exact spacing.
            Assert.Contains("Page size:       120 x 80 pts", Cli.Tool("pdfinfo", Cli.At("picture" + type + ".pdf")));
            Cli.Tool("pdftoppm", "-r", "72", "-singlefile", "-png", Cli.At("picture" + type + ".pdf"), Cli.At("seen" + type));
            using (var seen = new Bitmap(Cli.At("seen" + type + ".png")))
            {
                Assert.True(seen.GetPixel(60, 40).R > 200 && seen.GetPixel(60, 40).B < 60);
                Assert.True(seen.GetPixel(5, 5).B > 200 && seen.GetPixel(5, 5).R < 60);
            }
        }

        [Fact]
        public void SplitKeepsTheRangeForVip()
        {
            Assert.Equal(0, Cli.RunVip("24", Cli.Pdf3.Value, Cli.At("split.pdf"), "2-3"));
            Cli.AssertPagesTwoAndThree(Cli.At("split.pdf"));
        }

        [Fact]
        public void EncryptedPdfOpensOnlyWithThePassword()
        {
            // The new password newpw is required afterwards; the count is 1, not 3, because
            // without VIP only the first page was written.
            Assert.Equal(0, Cli.Run("25", Cli.Pdf3.Value, Cli.At("encrypted.pdf"), "1-3", "newpw"));
            Assert.Equal(AsposeHelper.QY_PWD_ERR, Cli.Run("0", Cli.At("encrypted.pdf")));
            Assert.Equal(1, Cli.Run("0", Cli.At("encrypted.pdf"), "newpw"));
        }

        [Fact]
        public void DecryptedPdfOpensWithoutPassword()
        {
            Assert.Equal(0, Cli.Run("26", Cli.SecretPdf.Value, Cli.At("decrypted.pdf"), "1-3", "secret"));
            Assert.Equal(1, Cli.Run("0", Cli.At("decrypted.pdf")));
        }

        [Theory]
        [InlineData("27", ".jpg")]
        [InlineData("28", ".png")]
        [InlineData("29", ".bmp")]
        public void ExtractedImagesAreSavedPerPage(string type, string ext)
        {
            Assert.Equal(0, Cli.Run(type, Cli.PhotoPdf.Value, Cli.At("extract" + type + ext), "1-1"));
            // The _1_1 suffix is page 1, image 1; a width of 300 shows the photo comes out at its
            // own pixel size.
            Assert.Equal(300, Cli.Width(Cli.At("extract" + type + "_1_1" + ext)));
        }

        [Fact]
        public void ExtractingImagesHonoursThePassword()
        {
            Cli.Tool("qpdf", "--encrypt", "secret", "secret", "256", "--", Cli.PhotoPdf.Value, Cli.At("secretphoto.pdf"));
            Assert.Equal(0, Cli.Run("28", Cli.At("secretphoto.pdf"), Cli.At("secretphoto.png"), "1-1", "secret"));
            Assert.Equal(300, Cli.Width(Cli.At("secretphoto_1_1.png")));
        }

        [Fact]
        public void MergeJoinsTheFirstPageOfEach()
        {
            // The output comes first, then one group of input, range and password for each file;
            // the unencrypted Pdf3 still fills its password slot, with n_p_s_w0rd. Without VIP
            // each input contributes only its first page, so the result has two pages.
            Assert.Equal(0, Cli.Run("30", Cli.At("merged.pdf"), Cli.Pdf3.Value, "1-3", "n_p_s_w0rd", Cli.SecretPdf.Value, "1-3", "secret"));
            var pages = Cli.Pages(Cli.At("merged.pdf"));
            Assert.Equal(2, pages.Length);
            Assert.All(pages, p => Assert.Contains("Page one", p));
        }

        [Fact]
        public void CompressShrinksAPhoto()
        {
            // The result must be under half the original size and still open as a single page.
            Assert.Equal(0, Cli.Run("31", Cli.PhotoPdf.Value, Cli.At("compressed.pdf"), "1-1", "10"));
            Assert.True(new FileInfo(Cli.At("compressed.pdf")).Length < new FileInfo(Cli.PhotoPdf.Value).Length / 2);
            Assert.Equal(1, Cli.Run("0", Cli.At("compressed.pdf")));
        }
    }
}
