/*
 * Declares the numbered choices the program works with: the kind of conversion asked for, and
 * which Aspose module to license. Neither enum sets explicit values, so each member's number is
 * its position counted from 0.
 */
namespace PritaBex
{
    /// <summary>
    ///     转换类型，命令行第一个参数即其编号
    /// </summary>
    internal enum CvtType
    {
        /// <summary>
        /// EN_CVT_PAGE_COUNT is 0 and EN_CVT_PDF_COMPRESS is 31. Inserting or moving a member
        /// renumbers every member after it.
        /// </summary>
        EN_CVT_PAGE_COUNT,
        EN_CVT_PDF2DOCX,
        EN_CVT_PDF2XLSX,
        EN_CVT_PDF2PPTX,
        EN_CVT_PDF2DOC,
        EN_CVT_PDF2XLS,
        EN_CVT_PDF2PPT,
        EN_CVT_PDF2IMG_JPG,
        EN_CVT_PDF2IMG_PNG,
        EN_CVT_PDF2IMG_BMP,
        EN_CVT_PDF2TXT,
        EN_CVT_DOCX2PDF,
        EN_CVT_XLSX2PDF,
        EN_CVT_PPTX2PDF,
        EN_CVT_DOC2PDF,
        EN_CVT_XLS2PDF,
        EN_CVT_PPT2PDF,
        EN_CVT_IMG_JPG2PDF,
        EN_CVT_IMG_PNG2PDF,
        EN_CVT_IMG_BMP2PDF,
        EN_CVT_TXT2PDF,
        EN_CVT_FILES2PNG,
        EN_CVT_FILES2JPG,
        EN_CVT_FILES2BMP,
        EN_CVT_PDF_SPLIT,
        EN_CVT_PDF_ENCRYPT,
        EN_CVT_PDF_DECRYPT,
        EN_CVT_PDF_EXTR_IMG_JPG,
        EN_CVT_PDF_EXTR_IMG_PNG,
        EN_CVT_PDF_EXTR_IMG_BMP,
        EN_CVT_PDF_MERGE,
        EN_CVT_PDF_COMPRESS
    }

    /// <summary>
    ///     Aspose组件
    /// </summary>
    internal enum AsposeModule
    {
        /// <summary>
        /// AuthAsposeID treats EN_ASMD_TOTAL (0) as all four modules at once.
        /// </summary>
        EN_ASMD_TOTAL,
        EN_ASMD_PDF,
        EN_ASMD_WORD,
        EN_ASMD_SLIDER,
        EN_ASMD_CELL
    }
}
