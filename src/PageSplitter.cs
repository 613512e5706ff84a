/*
 * Copies a 1-based page range out of a Word document and corrects each resulting section.
 */
using Aspose.Words;

namespace PritaBex
{
    /// <summary>
    ///     按页码范围拆分Word文档
    /// </summary>
    internal class PageSplitter
    {
        /// <summary>
        ///     复制第nStart到nEnd页（从1起），并去掉范围末尾留下的分页符
        /// </summary>
        public Document CopyDocumentByPageRange(Document doc, int nStart, int nEnd)
        {
            // ExtractPages takes a 0-based start and a count, so pages 2 to 4 give index 1 and
            // count 3.
            var result = doc.ExtractPages(nStart - 1, nEnd - nStart + 1);
            foreach (Section section in result.Sections)
                SplitPageBreakCorrector.ProcessSection(section);
            return result;
        }
    }
}
