/*
 * Runs the Word jobs on a four-page text saved as .txt, .docx and .doc: page counts from layout,
 * trial and VIP PDFs, and a picture of page one.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace PritaBex.Tests
{
    public class WordJobTests
    {
        /// <summary>
        /// Each \f marks a page break; the .docx is imported from the text as UTF-8, and the .doc
        /// is built from the .docx, which is why the fields stay in this order.
        /// </summary>
        private static readonly string strText = Cli.Write("pages.txt", "Page one text\fPage two text\fPage three text\fPage four text\n");
        private static readonly string strDocx = Cli.Office(strText, "docx", "Text (encoded):UTF8");
        private static readonly string strDoc = Cli.Office(strDocx, "doc");

        private static string Input(string ext) => ext == ".docx" ? strDocx : ext == ".doc" ? strDoc : strText;

        [Theory]
        [InlineData(".docx")]
        [InlineData(".doc")]
        [InlineData(".txt")]
        public void PageCountIsTheLaidOutPages(string ext)
        {
            // All three formats must give 4 pages.
            Assert.Equal(4, Cli.Run("0", Input(ext)));
        }

        [Fact]
        public void PageCountOfALongTextWithoutBreaksCountsEveryPage()
        {
            // 150 lines with no page break test that the count comes from the laid-out pages
            // rather than from the breaks.
            var text = Cli.Write("long.txt", string.Join("\n", Enumerable.Range(1, 150).Select(i => "Line " + i)));
            Assert.True(Cli.Run("0", text) >= 3);
        }

        [Theory]
        [InlineData("11", ".docx")]
        [InlineData("14", ".doc")]
        [InlineData("20", ".txt")]
        public void TrialPdfHoldsPageOneOnly(string type, string ext)
        {
            // Without VIP the range 2-3 gives a single PDF page holding page one.
            Assert.Equal(0, Cli.Run(type, Input(ext), Cli.At("word" + type + ".pdf"), "2-3"));
            Assert.Contains("Page one", Assert.Single(Cli.Pages(Cli.At("word" + type + ".pdf"))));
        }

        [Theory]
        [InlineData("11", ".docx")]
        [InlineData("20", ".txt")]
        public void VipRangeKeepsItsPagesWithoutAnEmptyOne(string type, string ext)
        {
            // AssertPagesTwoAndThree requires exactly two pages, so an empty page left over after
            // the cut would fail this test.
            Assert.Equal(0, Cli.RunVip(type, Input(ext), Cli.At("range" + type + ".pdf"), "2-3"));
            Cli.AssertPagesTwoAndThree(Cli.At("range" + type + ".pdf"));
        }

        [Theory]
        [InlineData("21", ".docx", ".png")]
        [InlineData("22", ".doc", ".jpg")]
        [InlineData("23", ".txt", ".bmp")]
        public void PageOneBecomesAPicture(string type, string ext, string imageExt)
        {
            Assert.Equal(0, Cli.Run(type, Input(ext), Cli.At("wordimg" + type + imageExt), "1-3"));
            // The picture of page one must have exactly this pixel width, and no picture of page
            // two may exist.
            Assert.Equal(993, Cli.Width(Cli.At("wordimg" + type + "_1" + imageExt)));
            Assert.False(File.Exists(Cli.At("wordimg" + type + "_2" + imageExt)));
        }
    }
}
