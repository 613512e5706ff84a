/*
 * Wraps the Aspose libraries to count pages in Word, text, Excel, PDF and PowerPoint files and to
 * convert between those formats and images. It also offers PDF split, compress, decrypt, encrypt,
 * image extraction and merge. The public methods are static and report a result as an int: a
 * non-negative page count or QY_SUCCESS when they finish, and a negative QY_ code when an
 * exception is caught. In the catch, a message containing "password" maps to QY_PWD_ERR and
 * anything else maps to QY_OPEN_ERROR. Page ranges are "start-end" strings split on '-'; PDF and
 * Excel paths trim pages through Common.GetPageIndexToDelete, while Word, text and slide paths
 * read start and end themselves. Conversions that produce many files write one per page beside
 * strOutFile, named name_N.ext, with N the page's number in the source.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using Aspose.Pdf.Facades;
using Aspose.Slides;
using Aspose.Slides.Export;
using Aspose.Words;
using Aspose.Words.Loading;
using ImageFormat = System.Drawing.Imaging.ImageFormat;
using SaveFormat = Aspose.Pdf.SaveFormat;

#endregion

namespace PritaBex
{
    /// <summary>
    ///     Aspose工具类
    /// </summary>
    internal class AsposeHelper
    {
        //成功返回
        public const int QY_SUCCESS = 0;
        //获取文件页数失败
        public const int QY_GET_PAGECNT_ERR = -1;
        //打开文件失败
        public const int QY_OPEN_ERROR = -2;
        //解析命令参数失败
        public const int QY_COMMAND_ERROR = -3;
        //转换失败
        public const int QY_CONVT_ERROR = -4;
        //Aspose组件授权失败
        public const int QY_ASPOSEVER_ERR = -5;
        //Aspose文件密码错误
        public const int QY_PWD_ERR = -6;
        //图片清晰度
        public const int iImgResolution = 100;

        #region 获取内容页数

        /// <summary>
        ///     获取Word页数
        /// </summary>
        /// <param name="doc_path">路径</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int GetWordPageCount(string doc_path, string strPWD)
        {
            // Returns the number of pages Aspose.Words lays out for the file, or QY_PWD_ERR /
            // QY_OPEN_ERROR; callers tell the two apart by sign, since the codes are negative and
            // a count is not.
            int iRet = 0;
            try
            {
                Aspose.Words.Loading.LoadOptions loadOptions = new Aspose.Words.Loading.LoadOptions();
                // An empty strPWD leaves Password unset so that unprotected files load normally; a
                // null strPWD throws here, inside the try, so it is reported through the catch
                // rather than escaping the method.
                if (strPWD.Length > 0)
                    loadOptions.Password = strPWD;
                // Reading PageCount makes Aspose.Words paginate the whole document, so the time
                // taken grows with the document's length.
                iRet = new Document(doc_path, loadOptions).PageCount;
            }
            catch (Exception e)
            {
                // The test is a case-sensitive substring search on the library's message:
                // "password" anywhere in it gives QY_PWD_ERR, and every other failure, including a
                // missing file or a bad path, gives QY_OPEN_ERROR. The same mapping ends every
                // method below.
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     获取Txt页数
        /// </summary>
        /// <param name="doc_path">路径</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int GetTextPageCount(string doc_path, string strPWD)
        {
            // Counts pages by pouring the whole text file into a new PDF as a single text fragment
            // and measuring how many pages the library needs to hold it.
            int iRet = 0;
            try
            {
                // StreamReader uses its default UTF-8 reading with byte-order-mark detection, and
                // ReadToEnd holds the entire file in memory as one string.
                var sr = new StreamReader(doc_path);
                var doc = new Aspose.Pdf.Document();
                var page = doc.Pages.Add();
                var fragment = new Aspose.Pdf.Text.TextFragment(sr.ReadToEnd());
                sr.Close();
                page.Paragraphs.Add(fragment);
                // The document is saved to memory and reloaded because the unsaved document holds
                // only the one page added above; the reloaded copy's Pages.Count reflects the text
                // after it has flowed onto as many pages as it needs.
                System.IO.Stream stream = new MemoryStream();
                doc.Save(stream);
                // Rewinding to position 0 is required: after Save the stream sits at its end, and
                // the reloading constructor would read from there.
                stream.Position = 0;
                iRet = new Aspose.Pdf.Document(stream).Pages.Count;
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     获取Excel页数
        /// </summary>
        /// <param name="doc_path">路径</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int GetExcelPageCount(string doc_path, string strPWD)
        {
            // Here a "page" is a worksheet, not a printed page, which matches how TransExcel2Pdf
            // and TransExcel2Img treat a range as sheet numbers.
            int iRet = 0;
            try
            {
                Aspose.Cells.LoadOptions loadOptions = new Aspose.Cells.LoadOptions();
                if (strPWD.Length > 0)
                    loadOptions.Password = strPWD;
                // Only the Worksheets collection is counted; hidden or empty sheets count the same
                // as any other.
                iRet = new Workbook(doc_path, loadOptions).Worksheets.Count;
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }

            return iRet;
        }

        /// <summary>
        ///     获取Pdf页数
        /// </summary>
        /// <param name="doc_path">路径</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int GetPdfPageCount(string doc_path, string strPWD)
        {
            int iRet = 0;
            try
            {
                // The password goes straight to the PDF constructor even when it is empty; unlike
                // the Word, Excel and Slides loaders there is no length check before it is
                // applied.
                var doc = new Aspose.Pdf.Document(doc_path, strPWD);
                iRet = doc.Pages.Count;
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     获取Ppt页数
        /// </summary>
        /// <param name="doc_path">路径</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int GetPPTPageCount(string doc_path, string strPWD)
        {
            int iRet = 0;
            try
            {
                Aspose.Slides.LoadOptions loadOptions = new Aspose.Slides.LoadOptions();
                if (strPWD.Length > 0)
                    loadOptions.Password = strPWD;
                // The count is the number of slides in the presentation.
                iRet = new Presentation(doc_path, loadOptions).Slides.Count;
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        #endregion

        #region 文件转其他格式

        /// <summary>
        ///     Pdf转Word
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransPdf2Doc(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            // Opens the PDF, removes the pages outside strPageRange and saves the rest in Word's
            // binary .doc format; the PDF converters below repeat these same open, trim and save
            // steps.
            int iRet = QY_SUCCESS;
            Aspose.Pdf.Document doc = null;
            try
            {
                doc = new Aspose.Pdf.Document(doc_path, strPWD);
                // GetPageIndexToDelete receives the range and the current page count and returns
                // the page numbers to drop; Pages.Delete reads them as Aspose's 1-based page
                // numbers, so the requested pages remain in their original order.
                var pageDel = Common.GetPageIndexToDelete(strPageRange, doc.Pages.Count);
                doc.Pages.Delete(pageDel);
                // SaveFormat here is Aspose.Pdf.SaveFormat through the using alias at the top of
                // the file, not the Words or Slides enum of the same name.
                doc.Save(strOutFile, SaveFormat.Doc);
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     Pdf转TXT
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransPdf2TXT(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            Aspose.Pdf.Document doc = null;
            try
            {
                // Opening and trimming follow TransPdf2Doc; only the pages still present after
                // deletion are read for text.
                doc = new Aspose.Pdf.Document(doc_path, strPWD);
                var pageDel = Common.GetPageIndexToDelete(strPageRange, doc.Pages.Count);
                doc.Pages.Delete(pageDel);
                var sText = "";
                var sbText = new StringBuilder();
                // Text from the kept pages is appended in page order with no separator added
                // between one page and the next.
                foreach (Aspose.Pdf.Page pdfPage in doc.Pages)
                {
                    using (var textStream = new MemoryStream())
                    {
                        //extract text from PDF page
                        var textDevice = new Aspose.Pdf.Devices.TextDevice();
                        // TextDevice writes the page's text into the memory stream as bytes, which
                        // are decoded below with Encoding.Unicode (UTF-16); the device output and
                        // that decoding must agree, or the text comes out garbled.
                        textDevice.Process(pdfPage, textStream);
                        // Closing the MemoryStream before ToArray still works, because ToArray
                        // returns the buffer's contents even after the stream is closed.
                        textStream.Close();
                        sText = Encoding.Unicode.GetString(textStream.ToArray());
                    }
                    //add text to document
                    sbText.Append(sText);
                }
                // WriteAllText with no encoding argument writes UTF-8 without a byte-order mark
                // and replaces any existing file at strOutFile.
                System.IO.File.WriteAllText(strOutFile, sbText.ToString());
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     Pdf转Docx
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransPdf2DocX(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            Aspose.Pdf.Document doc;
            try
            {
                doc = new Aspose.Pdf.Document(doc_path, strPWD);
                var pageDel = Common.GetPageIndexToDelete(strPageRange, doc.Pages.Count);
                doc.Pages.Delete(pageDel);
                doc.Save(strOutFile, SaveFormat.DocX);
                // The success path returns from inside the try, so the return after the catch is
                // reached only when an exception was mapped to a code.
                return iRet;
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     Pdf转PPtx
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransPdf2PptX(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            Aspose.Pdf.Document doc = null;
            try
            {
                doc = new Aspose.Pdf.Document(doc_path, strPWD);
                var pageDel = Common.GetPageIndexToDelete(strPageRange, doc.Pages.Count);
                doc.Pages.Delete(pageDel);
                // The trimmed PDF is saved as .pptx using PptxSaveOptions left at all their
                // defaults.
                var saveOptions = new Aspose.Pdf.PptxSaveOptions();
                doc.Save(strOutFile, saveOptions);
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     Pdf转Ppt
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransPdf2Ppt(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            Aspose.Pdf.Document doc = null;
            try
            {
                doc = new Aspose.Pdf.Document(doc_path, strPWD);
                var pageDel = Common.GetPageIndexToDelete(strPageRange, doc.Pages.Count);
                doc.Pages.Delete(pageDel);
                // The conversion takes two hops: the trimmed PDF is written into memory as PPTX,
                // rewound, reopened with Aspose.Slides and saved as legacy binary .ppt.
                Stream st = new MemoryStream();

                doc.Save(st, Aspose.Pdf.SaveFormat.Pptx);
                // Without the rewind, Presentation would start reading at the end of the stream
                // that Save has just filled.
                st.Position = 0;
                var ppt = new Aspose.Slides.Presentation(st);
                ppt.Save(strOutFile, Aspose.Slides.Export.SaveFormat.Ppt);
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     Pdf转XlsX
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransPdf2XlsX(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            Aspose.Pdf.Document doc = null;
            try
            {
                doc = new Aspose.Pdf.Document(doc_path, strPWD);
                var pageDel = Common.GetPageIndexToDelete(strPageRange, doc.Pages.Count);
                doc.Pages.Delete(pageDel);
                // Two hops as in TransPdf2Ppt: the trimmed PDF is written into memory in
                // Aspose.Pdf's Excel format, then Aspose.Cells loads that stream and saves it as
                // .xlsx.
                Stream stream = new MemoryStream();
                doc.Save(stream, SaveFormat.Excel);
                // The stream must be rewound to 0 before Workbook reads it, because Save leaves
                // the position at the end.
                stream.Position = 0;
                Aspose.Cells.LoadOptions loadOptions = new Aspose.Cells.LoadOptions();
                if (strPWD.Length > 0)
                    loadOptions.Password = strPWD;
                new Workbook(stream, loadOptions).Save(strOutFile, Aspose.Cells.SaveFormat.Xlsx);
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     Pdf转Xls
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransPdf2Xls(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            Aspose.Pdf.Document doc = null;
            try
            {
                doc = new Aspose.Pdf.Document(doc_path, strPWD);
                var pageDel = Common.GetPageIndexToDelete(strPageRange, doc.Pages.Count);
                doc.Pages.Delete(pageDel);
                Stream stream = new MemoryStream();
                doc.Save(stream, SaveFormat.Excel);
                stream.Position = 0;
                Aspose.Cells.LoadOptions loadOptions = new Aspose.Cells.LoadOptions();
                if (strPWD.Length > 0)
                    loadOptions.Password = strPWD;
                // Same steps as TransPdf2XlsX except that the final save uses Excel97To2003, the
                // binary .xls format.
                new Workbook(stream, loadOptions).Save(strOutFile, Aspose.Cells.SaveFormat.Excel97To2003);
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     Pdf转Png
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransPdf2PNG(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            Aspose.Pdf.Document doc = null;
            try
            {
                doc = new Aspose.Pdf.Document(doc_path, strPWD);
                var pageDel = Common.GetPageIndexToDelete(strPageRange, doc.Pages.Count);
                doc.Pages.Delete(pageDel);
                // pageIndex maps a page's position in the trimmed document back to its number in
                // the source: for range "3-5" it is 2, so trimmed pages 1, 2 and 3 are written as
                // _3, _4 and _5. A range that does not split into two parts leaves it at 0.
                var pageIndex = 0;
                var pageArr = strPageRange.Split(new[] {'-'});
                if (pageArr.Length == 2)
                    pageIndex = int.Parse(pageArr[0]) - 1;

                // GetDirectoryName keeps a trailing separator only for a root, so for "C:\out.png"
                // it returns "C:\"; that backslash is stripped so the one added below is not
                // doubled. A bare file name yields an empty string, and indexing it throws, which
                // returns QY_OPEN_ERROR.
                var dir = Path.GetDirectoryName(strOutFile);
                if (dir[dir.Length - 1] == '\\')
                    dir = dir.Substring(0, dir.Length - 1);
                var fileName = Path.GetFileNameWithoutExtension(strOutFile);
                var fileExt = Path.GetExtension(strOutFile);
                // Aspose.Pdf page collections are 1-based, so index runs from 1 to Count. The
                // extension from strOutFile is only used in the file name; every page in this
                // method is rendered as PNG whatever the extension says.
                for (var index = 1; index <= doc.Pages.Count; index++)
                {
                    var k = pageIndex + index;
                    var pngFileName = dir + "\\" + fileName + "_" + k + fileExt;
                    // FileMode.Create replaces any existing file of the same name, so running
                    // twice with one output path overwrites the earlier images.
                    using (FileStream imageStream = new FileStream(pngFileName, FileMode.Create))
                    {
                        // Resolution comes from the class constant iImgResolution, 100 DPI, the
                        // same value the JPG and BMP variants use.
                        var pngDevice = new Aspose.Pdf.Devices.PngDevice(new Aspose.Pdf.Devices.Resolution(iImgResolution));
                        pngDevice.Process(doc.Pages[index], imageStream);
                        imageStream.Close();
                    }
                }
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     Pdf转JPG
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransPdf2JPG(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            Aspose.Pdf.Document doc = null;
            try
            {
                // Same page-per-file steps, offset numbering and directory handling as
                // TransPdf2PNG; only the rendering device differs.
                doc = new Aspose.Pdf.Document(doc_path, strPWD);
                var pageDel = Common.GetPageIndexToDelete(strPageRange, doc.Pages.Count);
                doc.Pages.Delete(pageDel);
                var pageIndex = 0;
                var pageArr = strPageRange.Split(new[] {'-'});
                if (pageArr.Length == 2)
                    pageIndex = int.Parse(pageArr[0]) - 1;

                var dir = Path.GetDirectoryName(strOutFile);
                if (dir[dir.Length - 1] == '\\')
                    dir = dir.Substring(0, dir.Length - 1);
                var fileName = Path.GetFileNameWithoutExtension(strOutFile);
                var fileExt = Path.GetExtension(strOutFile);
                for (var index = 1; index <= doc.Pages.Count; index++)
                {
                    var k = pageIndex + index;
                    var pdfPageFile = dir + "\\" + fileName + "_" + k + fileExt;
                    using (FileStream imageStream = new FileStream(pdfPageFile, FileMode.Create))
                    {
                        // JpegDevice renders each kept page at iImgResolution into the file named
                        // with its source page number.
                        var jpegDevice = new Aspose.Pdf.Devices.JpegDevice(new Aspose.Pdf.Devices.Resolution(iImgResolution));
                        jpegDevice.Process(doc.Pages[index], imageStream);
                        imageStream.Close();
                    }
                }
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     Pdf转Bmp
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransPdf2BMP(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            Aspose.Pdf.Document doc = null;
            try
            {
                doc = new Aspose.Pdf.Document(doc_path, strPWD);
                var pageDel = Common.GetPageIndexToDelete(strPageRange, doc.Pages.Count);
                doc.Pages.Delete(pageDel);
                var pageIndex = 0;
                var pageArr = strPageRange.Split(new[] {'-'});
                if (pageArr.Length == 2)
                    pageIndex = int.Parse(pageArr[0]) - 1;

                var dir = Path.GetDirectoryName(strOutFile);
                if (dir[dir.Length - 1] == '\\')
                    dir = dir.Substring(0, dir.Length - 1);
                var fileName = Path.GetFileNameWithoutExtension(strOutFile);
                var fileExt = Path.GetExtension(strOutFile);
                for (var index = 1; index <= doc.Pages.Count; index++)
                {
                    var k = pageIndex + index;
                    var pdfPageFile = dir + "\\" + fileName + "_" + k + fileExt;
                    using (FileStream imageStream = new FileStream(pdfPageFile, FileMode.Create))
                    {
                        // Same as TransPdf2PNG except that BmpDevice renders each page, whatever
                        // extension strOutFile carries.
                        var bmpDevice = new Aspose.Pdf.Devices.BmpDevice(new Aspose.Pdf.Devices.Resolution(iImgResolution));
                        bmpDevice.Process(doc.Pages[index], imageStream);
                        imageStream.Close();
                    }
                }
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     文档转PDF
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransDoc2Pdf(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            // Loads any file Aspose.Words can open, optionally narrows it to a page range, and
            // saves it as PDF.
            int iRet = QY_SUCCESS;
            Document doc = null;
            try
            {
                Aspose.Words.Loading.LoadOptions loadOptions = new Aspose.Words.Loading.LoadOptions();
                if (strPWD.Length > 0)
                    loadOptions.Password = strPWD;
                doc = new Document(doc_path, loadOptions);
                // A range such as "2-4" gives start 2 and end 4, passed as page numbers to
                // PageSplitter.CopyDocumentByPageRange, whose result replaces doc. Any other
                // shape, including an empty string, converts the whole document. A non-numeric
                // part makes int.Parse throw, and the method returns QY_OPEN_ERROR.
                var strs = strPageRange.Split(new[] {'-'});
                if (strs.Length == 2)
                {
                    var start = int.Parse(strs[0]);
                    var end = int.Parse(strs[1]);
                    var mPageSplitter = new PageSplitter();
                    doc = mPageSplitter.CopyDocumentByPageRange(doc, start, end);
                }
                doc.Save(strOutFile, Aspose.Words.SaveFormat.Pdf);
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     XlsX转PDF
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransExcel2Pdf(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            // Treats worksheets as pages: sheets outside the range are removed and the remaining
            // workbook is saved as PDF.
            int iRet = QY_SUCCESS;
            try
            {
                Aspose.Cells.LoadOptions loadOptions = new Aspose.Cells.LoadOptions();
                if (strPWD.Length > 0)
                    loadOptions.Password = strPWD;
                var work = new Workbook(doc_path, loadOptions);
                var pageCount = work.Worksheets.Count;
                var pageDel = Common.GetPageIndexToDelete(strPageRange, pageCount);
                // RemoveAt takes 0-based positions and shifts later sheets left after each
                // removal, so the i-th removal subtracts i as well as 1. With deletion list {1,
                // 3}: RemoveAt(0) first, then original sheet 3 sits at 1 and RemoveAt(3-1-1 = 1)
                // removes it. The arithmetic holds only when the list is in ascending order.
                for (var i = 0; i < pageDel.Length; i++)
                {
                    var del = pageDel[i] - 1 - i;
                    work.Worksheets.RemoveAt(del);
                }
                work.Save(strOutFile, Aspose.Cells.SaveFormat.Pdf);
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     Ppt转Pdf
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransPpt2Pdf(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            // Unlike the PDF and Excel paths, slides are not deleted; the range is turned into an
            // explicit list of slides to export.
            int iRet = QY_SUCCESS;
            try
            {
                Aspose.Slides.LoadOptions loadOptions = new Aspose.Slides.LoadOptions();
                if (strPWD.Length > 0)
                    loadOptions.Password = strPWD;
                var presentation = new Presentation(doc_path, loadOptions);

                var strs = strPageRange.Split(new[] {'-'});
                if (strs.Length == 2)
                {
                    var start = int.Parse(strs[0]);
                    var end = int.Parse(strs[1]);
                    // "2-4" gives slideCount 3 and slideIndex {2, 3, 4}, which goes to the Save
                    // overload that writes only those slides. If end is below start, slideCount is
                    // zero or negative, and a negative array size throws, which is returned as
                    // QY_OPEN_ERROR.
                    var slideCount = end - start + 1;
                    var slideIndex = new int[slideCount];
                    for (var i = 0; i < slideCount; i++)
                        slideIndex[i] = start + i;

                    presentation.Save(strOutFile, slideIndex, Aspose.Slides.Export.SaveFormat.Pdf);
                }
                else
                {
                    // Without a two-part range every slide in the presentation is exported to the
                    // PDF.
                    presentation.Save(strOutFile, Aspose.Slides.Export.SaveFormat.Pdf);
                }
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     Txt转Pdf
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransTxt2Pdf(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            try
            {
                Aspose.Words.Loading.LoadOptions loadOptions = new Aspose.Words.Loading.LoadOptions();
                if (strPWD.Length > 0)
                    loadOptions.Password = strPWD;
                // The text file is opened through Aspose.Words' Document, which detects the format
                // from the file itself; the range handling and save then match TransDoc2Pdf.
                var mDoc = new Document(doc_path, loadOptions);
                var strs = strPageRange.Split(new[] {'-'});
                if (strs.Length == 2)
                {
                    var start = int.Parse(strs[0]);
                    var end = int.Parse(strs[1]);
                    var mPageSplitter = new PageSplitter();
                    mDoc = mPageSplitter.CopyDocumentByPageRange(mDoc, start, end);
                }
                mDoc.Save(strOutFile, Aspose.Words.SaveFormat.Pdf);
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     Img转Pdf
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">未使用</param>
        /// <param name="strPWD">未使用</param>
        /// <returns>-6：密码错误</returns>
        public static int TransImg2Pdf(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            // Builds a single-page PDF that holds the image from doc_path; strPWD is not applied
            // to anything.
            int iRet = QY_SUCCESS;
            try
            {
                var doc = new Aspose.Pdf.Document();
                var page = doc.Pages.Add();
                // The image bytes are copied into memory so that the file handle is closed before
                // the PDF is built.
                var fs = File.OpenRead(doc_path);
                var imgbyte = new byte[fs.Length];
                fs.Read(imgbyte, 0, imgbyte.Length);
                fs.Close();
                System.IO.Stream imagestream = new MemoryStream(imgbyte);
                Aspose.Pdf.Image img = new Aspose.Pdf.Image();
                img.ImageStream = imagestream;
                // ImageStamp is built here only to read the image's Height and Width, which become
                // the document's page size; the four margins are then set to 0 so no border
                // surrounds the image.
                var mImageStamp = new Aspose.Pdf.ImageStamp(doc_path);
                doc.PageInfo.Height = mImageStamp.Height;
                doc.PageInfo.Width = mImageStamp.Width;
                doc.PageInfo.Margin.Left = 0;
                doc.PageInfo.Margin.Right = 0;
                doc.PageInfo.Margin.Top = 0;
                doc.PageInfo.Margin.Bottom = 0;
                page.Paragraphs.Add(img);
                // Save without a format argument writes a PDF to strOutFile.
                doc.Save(strOutFile);
                // The memory stream is closed only after Save, because the Image object reads from
                // it when the document is written.
                imagestream.Close();
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     文档转图片
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransDoc2Img(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            Document doc = null;
            try
            {
                Aspose.Words.Loading.LoadOptions loadOptions = new Aspose.Words.Loading.LoadOptions();
                if (strPWD.Length > 0)
                    loadOptions.Password = strPWD;
                doc = new Document(doc_path, loadOptions);
                var startPage = 0;
                var endPage = 0;
                // Unlike TransDoc2Img2, the document is not cut: the range is kept as start and
                // end page numbers, and without a two-part range it covers 1 to PageCount.
                var strs = strPageRange.Split(new[] {'-'});
                if (strs.Length == 2)
                {
                    startPage = int.Parse(strs[0]);
                    endPage = int.Parse(strs[1]);
                }
                else
                {
                    startPage = 1;
                    endPage = doc.PageCount;
                }

                var outDir = Path.GetDirectoryName(strOutFile);
                if (outDir[outDir.Length - 1] == '\\')
                    outDir = outDir.Substring(0, outDir.Length - 1);
                var fileName = Path.GetFileNameWithoutExtension(strOutFile);
                var fileExt = Path.GetExtension(strOutFile);
                // Lower-casing lets ".PNG" or ".JPG" choose the same format as the lower-case
                // forms; any other extension falls back to BMP while keeping the given extension
                // in the file name.
                fileExt = fileExt.ToLower();
                for (var index = startPage; index <= endPage; index++)
                {
                    // Output names use the source page number directly, e.g. report_2.png for page
                    // 2, because the document itself was never trimmed.
                    var outDocFile = outDir + "\\" + fileName + "_" + index + fileExt;
                    Aspose.Words.Saving.ImageSaveOptions imgOption = null;
                    if (fileExt == ".png")
                        imgOption = new Aspose.Words.Saving.ImageSaveOptions(Aspose.Words.SaveFormat.Png);
                    else if (fileExt == ".jpg" || fileExt == ".jpeg")
                        imgOption = new Aspose.Words.Saving.ImageSaveOptions(Aspose.Words.SaveFormat.Jpeg);
                    else imgOption = new Aspose.Words.Saving.ImageSaveOptions(Aspose.Words.SaveFormat.Bmp);

                    // PageSet takes a 0-based page index, so page number index becomes index - 1,
                    // and each Save renders only that one page.
                    imgOption.PageSet = new Aspose.Words.Saving.PageSet(index - 1);
                    imgOption.ImageBrightness = 0.5f;
                    imgOption.ImageContrast = 0.5f;
                    // Resolution sets the DPI used to render these page images.
                    imgOption.Resolution = 120;
                    doc.Save(outDocFile, imgOption);
                }
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }


        /// <summary>
        ///     文档转图片
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransDoc2Img2(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            Document doc = null;
            try
            {
                Aspose.Words.Loading.LoadOptions loadOptions = new Aspose.Words.Loading.LoadOptions();
                if (strPWD.Length > 0)
                    loadOptions.Password = strPWD;
                doc = new Document(doc_path, loadOptions);
                var pageIndex = 0;
                var pageArr = strPageRange.Split(new[] {'-'});
                if (pageArr.Length == 2)
                {
                    // pageIndex records start - 1, so that after PageSplitter cuts the document
                    // down to start..end, file names can be shifted back to source page numbers.
                    pageIndex = int.Parse(pageArr[0]) - 1;
                    var start = int.Parse(pageArr[0]);
                    var end = int.Parse(pageArr[1]);
                    var mPageSplitter = new PageSplitter();
                    doc = mPageSplitter.CopyDocumentByPageRange(doc, start, end);
                }
                var outDir = Path.GetDirectoryName(strOutFile);
                if (outDir[outDir.Length - 1] == '\\')
                    outDir = outDir.Substring(0, outDir.Length - 1);
                var fileName = Path.GetFileNameWithoutExtension(strOutFile);
                var fileExt = Path.GetExtension(strOutFile);
                fileExt = fileExt.ToLower();
                // Each pass cuts one page out of the trimmed document with a new PageSplitter and
                // saves that single-page document directly as an image, so the format comes from
                // SaveFormat alone and no ImageSaveOptions are set. For range "3-5", trimmed pages
                // 1, 2 and 3 are saved as name_3, name_4 and name_5.
                for (var index = 1; index <= doc.PageCount; index++)
                {
                    var k = pageIndex + index;
                    var outDocFile = outDir + "\\" + fileName + "_" + k + fileExt;
                    var mPageSplitter = new PageSplitter();
                    var newDoc = mPageSplitter.CopyDocumentByPageRange(doc, index, index);
                    if (fileExt == ".png")
                        newDoc.Save(outDocFile, Aspose.Words.SaveFormat.Png);
                    else if (fileExt == ".jpg" || fileExt == ".jpeg")
                        newDoc.Save(outDocFile, Aspose.Words.SaveFormat.Jpeg);
                    else newDoc.Save(outDocFile, Aspose.Words.SaveFormat.Bmp);
                }
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     Ppt转图片
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransPpt2Img(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            try
            {
                Aspose.Slides.LoadOptions loadOptions = new Aspose.Slides.LoadOptions();
                if (strPWD.Length > 0)
                    loadOptions.Password = strPWD;
                var presentation = new Presentation(doc_path, loadOptions);
                var startPageIndex = 0;
                var endPageIndex = 0;
                var strs = strPageRange.Split(new[] {'-'});
                // Slide numbers from the range are used directly; without a two-part range every
                // slide from 1 to Count is rendered.
                if (strs.Length == 2)
                {
                    startPageIndex = int.Parse(strs[0]);
                    endPageIndex = int.Parse(strs[1]);
                }
                else
                {
                    startPageIndex = 1;
                    endPageIndex = presentation.Slides.Count;
                }
                var outDir = Path.GetDirectoryName(strOutFile);
                if (outDir[outDir.Length - 1] == '\\')
                    outDir = outDir.Substring(0, outDir.Length - 1);
                var fileName = Path.GetFileNameWithoutExtension(strOutFile);
                var fileExt = Path.GetExtension(strOutFile);
                fileExt = fileExt.ToLower();
                for (var index = startPageIndex; index <= endPageIndex; index++)
                {
                    var outDocFile = outDir + "\\" + fileName + "_" + index + fileExt;
                    // Slides is 0-based, hence index - 1; an end beyond the slide count throws
                    // here, so the method returns QY_OPEN_ERROR after the earlier slides' images
                    // have already been written.
                    var slide = presentation.Slides[index - 1];
                    // GetThumbnail(2, 2) scales the slide by a factor of 2 on each axis; the using
                    // block disposes the bitmap once it has been saved.
                    using (var bitmap = slide.GetThumbnail(2, 2))
                    {
                        // The image format is chosen from the lower-cased extension: PNG, JPEG for
                        // .jpg or .jpeg, and BMP for anything else.
                        if (fileExt == ".png")
                            bitmap.Save(outDocFile, ImageFormat.Png);
                        else if (fileExt == ".jpg" || fileExt == ".jpeg")
                            bitmap.Save(outDocFile, ImageFormat.Jpeg);
                        else bitmap.Save(outDocFile, ImageFormat.Bmp);
                    }
                }
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     Txt转图片
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransTxt2Img(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            try
            {
                string strText = File.ReadAllText(doc_path);
                Common.String2Unicode(strText);
                Aspose.Words.Loading.LoadOptions loadOptions = new Aspose.Words.Loading.LoadOptions();
                if (strPWD.Length > 0)
                    loadOptions.Password = strPWD;
                // The text file is loaded as an Aspose.Words document and then handled like
                // TransDoc2Img2: an optional cut to start..end, then one image per remaining page,
                // named with its source page number.
                var mDoc = new Document(doc_path, loadOptions);
                var pageIndex = 0;
                var pageArr = strPageRange.Split(new[] {'-'});
                if (pageArr.Length == 2)
                {
                    pageIndex = int.Parse(pageArr[0]) - 1;
                    var start = int.Parse(pageArr[0]);
                    var end = int.Parse(pageArr[1]);
                    var mPageSplitter = new PageSplitter();
                    mDoc = mPageSplitter.CopyDocumentByPageRange(mDoc, start, end);
                }
                var outDir = Path.GetDirectoryName(strOutFile);
                if (outDir[outDir.Length - 1] == '\\')
                    outDir = outDir.Substring(0, outDir.Length - 1);
                var fileName = Path.GetFileNameWithoutExtension(strOutFile);
                var fileExt = Path.GetExtension(strOutFile);
                fileExt = fileExt.ToLower();
                // mDoc.PageCount is read after the possible cut, so the loop covers only the kept
                // pages and k restores their original numbers.
                for (var index = 1; index <= mDoc.PageCount; index++)
                {
                    var k = pageIndex + index;
                    var outDocFile = outDir + "\\" + fileName + "_" + k + fileExt;
                    var mPageSplitter = new PageSplitter();
                    var newDoc = mPageSplitter.CopyDocumentByPageRange(mDoc, index, index);
                    if (fileExt == ".png")
                        newDoc.Save(outDocFile, Aspose.Words.SaveFormat.Png);
                    else if (fileExt == ".jpg" || fileExt == ".jpeg")
                        newDoc.Save(outDocFile, Aspose.Words.SaveFormat.Jpeg);
                    else newDoc.Save(outDocFile, Aspose.Words.SaveFormat.Bmp);
                }
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     Excel转图片
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransExcel2Img(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            try
            {
                Aspose.Cells.LoadOptions loadOptions = new Aspose.Cells.LoadOptions();
                if (strPWD.Length > 0)
                    loadOptions.Password = strPWD;
                var work = new Workbook(doc_path, loadOptions);
                var pageCount = work.Worksheets.Count;
                // Sheets outside the range are removed with the same shifting-index arithmetic as
                // TransExcel2Pdf, which assumes ascending deletion indices.
                var pageDel = Common.GetPageIndexToDelete(strPageRange, pageCount);
                for (var i = 0; i < pageDel.Length; i++)
                {
                    var del = pageDel[i] - 1 - i;
                    work.Worksheets.RemoveAt(del);
                }

                var pageIndex = 0;
                var pageArr = strPageRange.Split(new[] {'-'});
                if (pageArr.Length == 2)
                    pageIndex = int.Parse(pageArr[0]) - 1;

                var outDir = Path.GetDirectoryName(strOutFile);
                if (outDir[outDir.Length - 1] == '\\')
                    outDir = outDir.Substring(0, outDir.Length - 1);
                var fileName = Path.GetFileNameWithoutExtension(strOutFile);
                var fileExt = Path.GetExtension(strOutFile);
                fileExt = fileExt.ToLower();
                // pageCount is refreshed because the removals have shrunk the Worksheets
                // collection; the old value would index past its end.
                pageCount = work.Worksheets.Count;
                for (var index = 1; index <= pageCount; index++)
                {
                    // Each sheet has its own try, so a sheet that fails to render is skipped and
                    // the later sheets still produce images; such a failure leaves iRet at
                    // QY_SUCCESS.
                    try
                    {
                        var sheet = work.Worksheets[index - 1];
                        // File names carry the sheet's name instead of a number, e.g.
                        // book_Sheet1.png, so pageIndex plays no part in naming here.
                        var outDocFile = outDir + "\\" + fileName + "_" + sheet.Name + fileExt;
                        var imgOptions = new ImageOrPrintOptions();
                        imgOptions.OnePagePerSheet = false;
                        //指定要渲染的页索引,有的工作表页可能不止一页，比如Sheet1要比较长，要分两页打印，则Sheet1对应0,1两页
                        var sr = new SheetRender(sheet, imgOptions);
                        // ToImage(0) renders only the sheet's first page; with OnePagePerSheet
                        // false a long sheet may span several pages, and pages after the first are
                        // not written.
                        using (var bitmap = sr.ToImage(0))
                        {
                            if (fileExt == ".png")
                                bitmap.Save(outDocFile, ImageFormat.Png);
                            else if (fileExt == ".jpg" || fileExt == ".jpeg")
                                bitmap.Save(outDocFile, ImageFormat.Jpeg);
                            else bitmap.Save(outDocFile, ImageFormat.Bmp);
                        }
                    }
                    catch (Exception)
                    {
                        ;
                    }
                }
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        #endregion

        #region PDF工具

        /// <summary>
        ///     PDF拆分
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransPdfSplit(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            Aspose.Pdf.Document doc = null;
            try
            {
                // Splitting keeps only the pages in strPageRange and saves them as a new file;
                // Save without a format argument writes PDF.
                doc = new Aspose.Pdf.Document(doc_path, strPWD);
                int[] intPageDel = Common.GetPageIndexToDelete(strPageRange, doc.Pages.Count);
                doc.Pages.Delete(intPageDel);
                doc.Save(strOutFile);
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     PDF压缩
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strCrLev">压缩率</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns> 
        public static int TransPdfCompress(string doc_path, string strOutFile, string strPageRange, string strCrLev, string strPWD)
        {
            int iRet = QY_SUCCESS;
            Aspose.Pdf.Document doc = null;
            try
            {
                // The password opens the file; the output is saved without a password argument.
                doc = new Aspose.Pdf.Document(doc_path, strPWD);
                var intPageDel = Common.GetPageIndexToDelete(strPageRange, doc.Pages.Count);
                doc.Pages.Delete(intPageDel);
                // Levels outside 1 to 10 fall back to 8, and a non-numeric strCrLev throws in
                // int.Parse, so the method returns QY_OPEN_ERROR.
                int crVal = int.Parse(strCrLev); //1:无压缩，10:大压缩
                if (crVal < 1 || crVal > 10)
                    crVal = 8;
                // Maps the level to an image quality percentage: level 1 gives (11-1)*10 = 100,
                // level 8 gives 30 and level 10 gives 10, so a higher level means lower image
                // quality.
                var quality = (11 - crVal)*10;
                var optimizationOptions = new Aspose.Pdf.Optimization.OptimizationOptions();
                // Besides recompressing images at the computed quality, these options link
                // identical streams and drop objects and streams that no page uses.
                optimizationOptions.LinkDuplcateStreams = true;
                optimizationOptions.RemoveUnusedObjects = true;
                optimizationOptions.RemoveUnusedStreams = true;
                optimizationOptions.ImageCompressionOptions.CompressImages = true;
                optimizationOptions.ImageCompressionOptions.ImageQuality = quality;
                // Optimization runs after page deletion, so resources used only by the removed
                // pages no longer count as used when unused objects and streams are stripped.
                doc.OptimizeResources(optimizationOptions);
                doc.Save(strOutFile);
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     PDF解密
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransPdfDecrypt(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            Aspose.Pdf.Document doc = null;
            try
            {
                // The password is needed to open the file; Decrypt then strips the encryption so
                // the saved copy opens without a password.
                doc = new Aspose.Pdf.Document(doc_path, strPWD);
                int[] intPageDel = Common.GetPageIndexToDelete(strPageRange, doc.Pages.Count);
                doc.Pages.Delete(intPageDel);
                doc.Decrypt();
                doc.Save(strOutFile);
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     PDF加密
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns> 
        public static int TransPdfEncrypt(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            Aspose.Pdf.Document doc = null;
            try
            {
                // The source is opened with no password, and strPWD is used only to encrypt the
                // output; a failure message containing "password" still maps to QY_PWD_ERR.
                doc = new Aspose.Pdf.Document(doc_path);
                int[] intPageDel = Common.GetPageIndexToDelete(strPageRange, doc.Pages.Count);
                doc.Pages.Delete(intPageDel);
                // The same strPWD becomes both the user and the owner password;
                // default(Permissions) is the enum's zero value, and the algorithm is 128-bit RC4.
                doc.Encrypt(strPWD, strPWD, default(Aspose.Pdf.Permissions), Aspose.Pdf.CryptoAlgorithm.RC4x128);
                doc.Save(strOutFile);
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     PDF抽取图片
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransPdfExtrImg(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            Aspose.Pdf.Document doc = null;
            try
            {
                doc = new Aspose.Pdf.Document(doc_path, strPWD);
                int[] intPageDel = Common.GetPageIndexToDelete(strPageRange, doc.Pages.Count);
                doc.Pages.Delete(intPageDel);
                // pageCount is read after trimming, and pageIndex maps trimmed positions back to
                // source page numbers exactly as in TransPdf2PNG.
                var pageCount = doc.Pages.Count;
                var pageIndex = 0;
                var pageArr = strPageRange.Split(new[] {'-'});
                if (pageArr.Length == 2)
                    pageIndex = int.Parse(pageArr[0]) - 1;
                var dir = Path.GetDirectoryName(strOutFile);
                if (dir[dir.Length - 1] == '\\')
                    dir = dir.Substring(0, dir.Length - 1);
                var fileName = Path.GetFileNameWithoutExtension(strOutFile);
                var fileExt = Path.GetExtension(strOutFile);
                fileExt = fileExt.ToLower();
                for (var index = 1; index <= pageCount; index++)
                {
                    //获取页码和可以抽取的图像个数  
                    var k = pageIndex + index;
                    // Resources.Images is 1-based like Pages, and imageCount is read once per
                    // page. Each image is saved as name_page_image.ext, e.g. out_3_2.png for the
                    // second image on source page 3; a page without images writes nothing.
                    for (int imageIndex = 1, imageCount = doc.Pages[index].Resources.Images.Count; imageIndex <= imageCount; imageIndex++)
                    {
                        var outImageFile = dir + "\\" + fileName + "_" + k + "_" + imageIndex + fileExt;
                        Aspose.Pdf.XImage img = doc.Pages[index].Resources.Images[imageIndex];
                        using (var imageStream = new FileStream(outImageFile, FileMode.Create))
                        {
                            // XImage.Save writes the image in the format chosen from the
                            // lower-cased extension, with BMP for anything other than png, jpg or
                            // jpeg.
                            if (fileExt == ".png")
                                img.Save(imageStream, ImageFormat.Png);
                            else if (fileExt == ".jpg" || fileExt == ".jpeg")
                                img.Save(imageStream, ImageFormat.Jpeg);
                            else img.Save(imageStream, ImageFormat.Bmp);
                            imageStream.Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     PDF抽取图片2
        /// </summary>
        /// <param name="doc_path">源文件路径</param>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="strPageRange">页数</param>
        /// <param name="strPWD">密码</param>
        /// <returns>-6：密码错误</returns>
        public static int TransPdfExtrImg2(string doc_path, string strOutFile, string strPageRange, string strPWD)
        {
            int iRet = QY_SUCCESS;
            Aspose.Pdf.Document doc = null;
            try
            {
                doc = new Aspose.Pdf.Document(doc_path, strPWD);
                int[] intPageDel = Common.GetPageIndexToDelete(strPageRange, doc.Pages.Count);
                doc.Pages.Delete(intPageDel);
                var pageCount = doc.Pages.Count;
                var pageIndex = 0;
                var pageArr = strPageRange.Split(new[] {'-'});
                if (pageArr.Length == 2)
                    pageIndex = int.Parse(pageArr[0]) - 1;
                var dir = Path.GetDirectoryName(strOutFile);
                if (dir[dir.Length - 1] == '\\')
                    dir = dir.Substring(0, dir.Length - 1);
                var fileName = Path.GetFileNameWithoutExtension(strOutFile);
                var fileExt = Path.GetExtension(strOutFile);
                fileExt = fileExt.ToLower();
                for (var index = 1; index <= pageCount; index++)
                {
                    var k = pageIndex + index;
                    // A new PdfExtractor bound to the trimmed document is created for each page
                    // and limited to that page through StartPage and EndPage, so counter starts
                    // again at 1 on every page.
                    var extractor = new PdfExtractor(doc);
                    extractor.StartPage = index;
                    extractor.EndPage = index;
                    // ExtractImage is called before the HasNextImage / GetNextImage loop, which
                    // then pulls out the images it prepared one at a time.
                    extractor.ExtractImage();
                    var counter = 0;

                    while (extractor.HasNextImage())
                    {
                        counter++;
                        var outImageFile = dir + "\\" + fileName + "_" + k + "_" + counter + fileExt;
                        // Each image is written to a MemoryStream first and then copied whole into
                        // the file; WriteTo copies the stream's full contents regardless of its
                        // current position.
                        MemoryStream imgMstream = new MemoryStream();
                        if (fileExt == ".png")
                            extractor.GetNextImage(imgMstream, ImageFormat.Png);
                        else if (fileExt == ".jpg" || fileExt == ".jpeg")
                            extractor.GetNextImage(imgMstream, ImageFormat.Jpeg);
                        else extractor.GetNextImage(imgMstream, ImageFormat.Bmp);

                        FileStream img = new FileStream(outImageFile, FileMode.Create);
                        imgMstream.WriteTo(img);
                        img.Close();
                    }
                }
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        /// <summary>
        ///     PDF合并
        /// </summary>
        /// <param name="strOutFile">目标文件路径</param>
        /// <param name="listFiles">合并的文件列表</param>
        /// <returns>-6：密码错误</returns>
        public static int TransPdfMerge(string strOutFile, List<Common.InFiles> listFiles)
        {
            int iRet = QY_SUCCESS;
            try
            {
                // All inputs are opened and trimmed before any merging, so a wrong password or
                // unreadable file in any entry stops the whole merge before anything is written.
                var lst = new List<Aspose.Pdf.Document>();
                foreach (var item in listFiles)
                {
                    string strPwd;
                    // An entry whose strPwd equals this fixed sentinel string is opened with an
                    // empty password; any other value is passed through unchanged as the password.
                    if (item.strPwd == "n_p_s_w0rd")
                        strPwd = "";
                    else
                        strPwd = item.strPwd;
                    var doc = new Aspose.Pdf.Document(item.strInPath, strPwd);
                    var intPageDel = Common.GetPageIndexToDelete(item.strRange, doc.Pages.Count);
                    doc.Pages.Delete(intPageDel);
                    lst.Add(doc);
                }
                // The first document is the merge target: pages from each later document are
                // appended to it in list order, and it alone is saved to strOutFile. An empty
                // listFiles makes lst[0] throw, and the method returns QY_OPEN_ERROR.
                var firstDoc = lst[0];
                for (var index = 1; index < lst.Count; index++)
                {
                    var doc = lst[index];
                    // count is captured once before the loop, and doc.Pages is 1-based, so i runs
                    // from 1 to count over every kept page of this input.
                    for (int i = 1, count = doc.Pages.Count; i <= count; i++)
                    {
                        firstDoc.Pages.Add(doc.Pages[i]);
                    }
                }
                firstDoc.Save(strOutFile);
            }
            catch (Exception e)
            {
                if (e.Message.IndexOf("password") >= 0)
                    iRet = QY_PWD_ERR;
                else
                    iRet = QY_OPEN_ERROR;
            }
            return iRet;
        }

        #endregion
    }
}
