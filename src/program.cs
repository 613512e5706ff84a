/*
 * Command-line entry point that converts, counts, splits, encrypts, merges or compresses office,
 * image and PDF files through AsposeHelper. Main reads an integer conversion type from the first
 * argument, calls Common.AuthAsposeID, and routes to one helper per group of types. Each helper
 * reads file paths, a page range and an optional password from fixed argument positions, then
 * picks the AsposeHelper call, mostly from a file extension. The int that call returns becomes the
 * process exit code, and argument errors return QY_COMMAND_ERROR. For non-VIP users every page
 * range is replaced by "1-1".
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Words;

namespace PritaBex
{
    class Program
    {
        /// <summary>
        /// Argument layout for most types is args[0] type number, args[1] input, args[2] output,
        /// args[3] page range and args[4] optional password. Page count takes args[1] document and
        /// an optional args[2] password, and merge uses its own layout.
        /// </summary>
        static int Main(string[] args)
        {
            // These hardware calls run on every start, before any argument is checked, even when
            // the command is then rejected.
            HardwareInfo info = new HardwareInfo();
            info.Computer();
            info.GenerateSerialNum();
            Console.WriteLine("enter");
            int length = args.Length;
            if (length <= 0)
            {
                return AsposeHelper.QY_COMMAND_ERROR;
            }
            string strVal = args[0];
            int nVal = -1;
            if (!int.TryParse(strVal, out nVal))
            {
                return AsposeHelper.QY_COMMAND_ERROR;
            }

            // Only -1 is rejected here; any other integer is cast to CvtType unchecked, and a
            // number naming no member falls to the default case below.
            if (nVal == -1)
            {
                return AsposeHelper.QY_COMMAND_ERROR;
            }
            CvtType eCvtType = (CvtType)nVal;
            // Page counting skips the total-module call; GetDocumentPageCount instead calls
            // AuthAsposeID for the single module matching the file's extension.
            if (eCvtType != CvtType.EN_CVT_PAGE_COUNT)
            {
                Common.AuthAsposeID(AsposeModule.EN_ASMD_TOTAL);
            }
            int nResult = 0;
            switch (eCvtType)
            {
                case CvtType.EN_CVT_PAGE_COUNT:
                    string strPWD = "";
                    // Two or more arguments are needed, and the password is taken only when
                    // exactly three are given, so a fourth argument leaves the password empty.
                    if (length < 2)
                    {
                        return AsposeHelper.QY_COMMAND_ERROR;
                    }
                    string strDocSource = args[1];
                    if (length == 3)
                    {
                        strPWD = args[2];
                    }
                    // For this command the exit code is the page count itself, for example 12 for
                    // a twelve-page PDF, or 0 for an unknown extension.
                    nResult = GetDocumentPageCount(strDocSource, strPWD);

                    break;
                case CvtType.EN_CVT_PDF2DOCX:
                case CvtType.EN_CVT_PDF2XLSX:
                case CvtType.EN_CVT_PDF2PPTX:
                case CvtType.EN_CVT_PDF2DOC:
                case CvtType.EN_CVT_PDF2XLS:
                case CvtType.EN_CVT_PDF2PPT:
                case CvtType.EN_CVT_PDF2IMG_JPG:
                case CvtType.EN_CVT_PDF2IMG_PNG:
                case CvtType.EN_CVT_PDF2IMG_BMP:
                case CvtType.EN_CVT_PDF2TXT:

                    // The exact type within each group isn't passed on. The helper rereads args
                    // and picks the converter from a file extension, so EN_CVT_PDF2DOCX with an
                    // output ending in .txt produces text.
                    nResult = TransPdf2Files(args);
                    break;
                case CvtType.EN_CVT_DOCX2PDF:
                case CvtType.EN_CVT_XLSX2PDF:
                case CvtType.EN_CVT_PPTX2PDF:
                case CvtType.EN_CVT_DOC2PDF:
                case CvtType.EN_CVT_XLS2PDF:
                case CvtType.EN_CVT_PPT2PDF:
                case CvtType.EN_CVT_IMG_JPG2PDF:
                case CvtType.EN_CVT_IMG_PNG2PDF:
                case CvtType.EN_CVT_IMG_BMP2PDF:
                case CvtType.EN_CVT_TXT2PDF:
                    nResult = TransFiles2Pdf(args);
                    break;
                case CvtType.EN_CVT_FILES2PNG:
                case CvtType.EN_CVT_FILES2JPG:
                case CvtType.EN_CVT_FILES2BMP:
                    nResult = TransFiles2Img(args);
                    break;
                case CvtType.EN_CVT_PDF_SPLIT:
                case CvtType.EN_CVT_PDF_ENCRYPT:
                case CvtType.EN_CVT_PDF_DECRYPT:
                case CvtType.EN_CVT_PDF_EXTR_IMG_JPG:
                case CvtType.EN_CVT_PDF_EXTR_IMG_PNG:
                case CvtType.EN_CVT_PDF_EXTR_IMG_BMP:
                    nResult = TransPdfMoreFun(args);
                    break;
                case CvtType.EN_CVT_PDF_MERGE:
                    nResult = TransPdfMerge(args);
                    break;
                case CvtType.EN_CVT_PDF_COMPRESS:
                    nResult = TransPdfCompress(args);
                    break;
                default:
                    return AsposeHelper.QY_COMMAND_ERROR;
            }

            return nResult;
        }

        /// <summary>
        /// Needs at least four arguments, and reads a password only when there are exactly five.
        /// The input extension is compared in lower case, so "A.DOCX" and "a.docx" take the same
        /// branch. An unmatched extension leaves QY_COMMAND_ERROR as the result.
        /// </summary>
        private static int TransFiles2Img(string[] args)
        {
            int ret = AsposeHelper.QY_COMMAND_ERROR;
            string strPWD = "";
            if (args.Length < 4)
            {
                return AsposeHelper.QY_COMMAND_ERROR;
            }
            string strInFile = args[1];
            string strOutFile = args[2];
            string strRangeAll = args[3];
            if (args.Length == 5)
            {
                strPWD = args[4];
            }
            if (!Common.IsVIP())
            {
                strRangeAll = "1-1";
            }
            string strExtIn = Path.GetExtension(strInFile);
            strExtIn = strExtIn.ToLower();
            string strExtOut = Path.GetExtension(strOutFile);
            strExtOut = strExtOut.ToLower();
            // Text files are converted by the Word path here, alongside .doc and .docx.
            if (strExtIn == ".doc" || strExtIn == ".docx" || strExtIn == ".txt")
            {
                ret = AsposeHelper.TransDoc2Img(strInFile, strOutFile, strRangeAll, strPWD);
            }
            else if (strExtIn == ".ppt" || strExtIn == ".pptx")
           {
               ret = AsposeHelper.TransPpt2Img(strInFile, strOutFile, strRangeAll, strPWD);
           }
           else if (strExtIn == ".xls" || strExtIn == ".xlsx")
           {
               ret = AsposeHelper.TransExcel2Img(strInFile, strOutFile, strRangeAll, strPWD);
           }
           else if (strExtIn == ".pdf")
           {
               // For PDF input the output extension decides the image format: .png, .jpg or .jpeg,
               // and any other extension, including .bmp, gives BMP.
               if (strExtOut == ".png")
               {
                   ret = AsposeHelper.TransPdf2PNG(strInFile, strOutFile, strRangeAll, strPWD);
               }
               else if (strExtOut == ".jpg" || strExtOut == ".jpeg")
               {
                   ret = AsposeHelper.TransPdf2JPG(strInFile, strOutFile, strRangeAll, strPWD);
               }
               else
               {
                   ret = AsposeHelper.TransPdf2BMP(strInFile, strOutFile, strRangeAll, strPWD);
               }
           }
           else if (strExtIn == ".txt")
           {
               ret = AsposeHelper.TransTxt2Img(strInFile, strOutFile, strRangeAll, strPWD);
           }

            return ret;
        }
        /// <summary>
        /// Same argument layout as TransFiles2Img. The converter is chosen by input extension only,
        /// and the output path is not examined here. An input such as .pdf or .gif matches no
        /// branch and returns QY_COMMAND_ERROR.
        /// </summary>
        private static int TransFiles2Pdf(string[] args)
        {
            int ret = AsposeHelper.QY_COMMAND_ERROR;
            string strPWD = "";
            if (args.Length < 4)
            {
                return AsposeHelper.QY_COMMAND_ERROR;
            }
            string strInFile = args[1];
            string strOutFile = args[2];
            string strRangeAll = args[3];
            if (args.Length == 5)
            {
                strPWD = args[4];
            }
            if (!Common.IsVIP())
            {
                strRangeAll = "1-1";
            }
            string strExtIn = Path.GetExtension(strInFile);
            strExtIn = strExtIn.ToLower();
            if (strExtIn == ".doc" || strExtIn == ".docx")
            {
                ret = AsposeHelper.TransDoc2Pdf(strInFile, strOutFile, strRangeAll, strPWD);
            }
            else if (strExtIn == ".ppt" || strExtIn == ".pptx")
            {
                ret = AsposeHelper.TransPpt2Pdf(strInFile, strOutFile, strRangeAll, strPWD);
            }
            else if (strExtIn == ".xls" || strExtIn == ".xlsx")
            {
                ret = AsposeHelper.TransExcel2Pdf(strInFile, strOutFile, strRangeAll, strPWD);
            }
            else if (strExtIn == ".png" || strExtIn == ".jpg" || strExtIn == ".jpeg" || strExtIn == ".bmp")
            {
                ret = AsposeHelper.TransImg2Pdf(strInFile, strOutFile, strRangeAll, strPWD);
            }
            else if (strExtIn == ".txt")
            {
                ret = AsposeHelper.TransTxt2Pdf(strInFile, strOutFile, strRangeAll, strPWD);
            }
            return ret;
        }
        /// <summary>
        /// The output extension alone picks the target format, and the input extension is not
        /// checked here. An output such as .rtf matches no branch and returns QY_COMMAND_ERROR.
        /// </summary>
        private static int TransPdf2Files(string[] args)
        {
            int ret = AsposeHelper.QY_COMMAND_ERROR;
            string strPWD = "";
            if (args.Length < 4)
            {
                return AsposeHelper.QY_COMMAND_ERROR;
            }
            string strInFile = args[1];
            string strOutFile = args[2];
            string strRangeAll = args[3];
            if (args.Length == 5)
            {
                strPWD = args[4];
            }
            if (!Common.IsVIP())
            {
                strRangeAll = "1-1";
            }
            string strExt = Path.GetExtension(strOutFile);
            strExt = strExt.ToLower();
            if (strExt == ".doc")
            {
                ret = AsposeHelper.TransPdf2Doc(strInFile,strOutFile, strRangeAll, strPWD);
            }
            else if (strExt == ".docx")
            {
                ret = AsposeHelper.TransPdf2DocX(strInFile, strOutFile, strRangeAll, strPWD);
            }
            else if (strExt == ".pptx")
            {
                ret = AsposeHelper.TransPdf2PptX(strInFile, strOutFile, strRangeAll, strPWD);
            }
            else if (strExt == ".ppt")
            {
                ret = AsposeHelper.TransPdf2Ppt(strInFile, strOutFile, strRangeAll, strPWD);
            }
            else if (strExt == ".xls")
            {
                ret = AsposeHelper.TransPdf2Xls(strInFile, strOutFile, strRangeAll, strPWD);
            }
            else if (strExt == ".xlsx")
            {
                ret = AsposeHelper.TransPdf2XlsX(strInFile, strOutFile, strRangeAll, strPWD);
            }
            else if (strExt == ".png")
            {
                ret = AsposeHelper.TransPdf2PNG(strInFile, strOutFile, strRangeAll, strPWD);
            }
            else if (strExt == ".jpg" || strExt == ".jpeg")
            {
                ret = AsposeHelper.TransPdf2JPG(strInFile, strOutFile, strRangeAll, strPWD);
            }

            else if (strExt == ".bmp")
            {
                ret = AsposeHelper.TransPdf2BMP(strInFile, strOutFile, strRangeAll, strPWD);
            }
            else if (strExt == ".txt")
            {
                ret = AsposeHelper.TransPdf2TXT(strInFile, strOutFile, strRangeAll, strPWD);
            }
          
            return ret;
        }
        /// <summary>
        /// Returns 0 for an extension it doesn't know, and the caller returns that as the exit
        /// code. Image files count as one page without opening the file or calling AuthAsposeID.
        /// </summary>
        private static int GetDocumentPageCount(string strDoc,string strPWD)
        {
            int nCount = 0;
            string strExt = Path.GetExtension(strDoc);
           
            strExt = strExt.ToLower();
            if (strExt == ".pdf")
            {
                Console.WriteLine("get pdf count");
                Common.AuthAsposeID(AsposeModule.EN_ASMD_PDF);
                nCount = AsposeHelper.GetPdfPageCount(strDoc,strPWD);
                System.Console.WriteLine("get pdf count: " + nCount);
            }
            else if (strExt == ".doc" || strExt == ".docx" || strExt == ".txt")
            {
                Common.AuthAsposeID(AsposeModule.EN_ASMD_WORD);
                nCount = AsposeHelper.GetWordPageCount(strDoc,strPWD);
            }
            else if (strExt == ".ppt" || strExt == ".pptx")
            {
                Common.AuthAsposeID(AsposeModule.EN_ASMD_SLIDER);
                nCount = AsposeHelper.GetPPTPageCount(strDoc,strPWD);

            }
            else if (strExt == ".xls" || strExt == ".xlsx")
            {
                Common.AuthAsposeID(AsposeModule.EN_ASMD_CELL);
                nCount = AsposeHelper.GetExcelPageCount(strDoc,strPWD);

            }
            else if (strExt == ".png" || strExt == ".jpg" || strExt == ".bmp" || strExt == ".jpeg")
            {
                nCount = 1;
            }
            return nCount;
        }
        /// <summary>
        /// args[0] is parsed again here, repeating Main's checks, because the helper gets only the
        /// args array. args[4] is an optional compression level and args[5] a password, read only
        /// when exactly six arguments are given; with five arguments no password is used.
        /// </summary>
        private static int TransPdfCompress(string[] args)
        {
            int ret = AsposeHelper.QY_COMMAND_ERROR;
            string strVal = args[0];
            int nVal = -1;
            if (!int.TryParse(strVal, out nVal))
            {
                return AsposeHelper.QY_COMMAND_ERROR;
            }

            if (nVal == -1)
            {
                return AsposeHelper.QY_COMMAND_ERROR;
            }
            CvtType eCvtType = (CvtType)nVal;
            
            string strPWD = "";
            if (args.Length < 4)
            {
                return AsposeHelper.QY_COMMAND_ERROR;
            }
            string strInFile = args[1];
            string strOutFile = args[2];
            string strRangeAll = args[3];
            // Stays null when only four arguments are given and is passed to TransPdfCompress that
            // way.
            string strCrLev = null;
            if (args.Length >= 5)
            {
                strCrLev= args[4];
            }
           
            if (args.Length == 6)
            {
                strPWD = args[5];
            }
            if (!Common.IsVIP())
            {
                strRangeAll = "1-1";
            }
            // Main sends only EN_CVT_PDF_COMPRESS here, so this check holds whenever the method is
            // reached from Main.
            if (CvtType.EN_CVT_PDF_COMPRESS == eCvtType)
            {
                ret = AsposeHelper.TransPdfCompress(strInFile, strOutFile, strRangeAll,strCrLev, strPWD);
            }


            return ret;
        }
        /// <summary>
        /// Unlike the converters, this helper chooses the AsposeHelper call from the parsed type,
        /// not from any extension. args[3] is passed as the range to every call it makes.
        /// </summary>
        private static int TransPdfMoreFun(string[] args)
        {
            int ret = AsposeHelper.QY_COMMAND_ERROR;
            string strVal = args[0];
            int nVal = -1;
            if (!int.TryParse(strVal, out nVal))
            {
                return AsposeHelper.QY_COMMAND_ERROR;
            }

            if (nVal == -1)
            {
                return AsposeHelper.QY_COMMAND_ERROR;
            }
            CvtType eCvtType = (CvtType)nVal;
            string strPWD = "";
            if (args.Length < 4)
            {
                return AsposeHelper.QY_COMMAND_ERROR;
            }
            string strInFile = args[1];
            string strOutFile = args[2];
            string strRangeAll = args[3];
            if (args.Length == 5)
            {
                strPWD = args[4];
            }
            if (!Common.IsVIP())
            {
                strRangeAll = "1-1";
            }
            if (CvtType.EN_CVT_PDF_SPLIT == eCvtType)
            {
                ret = AsposeHelper.TransPdfSplit(strInFile, strOutFile,  strRangeAll, strPWD);
            }
            else if (CvtType.EN_CVT_PDF_DECRYPT == eCvtType)
            {
                ret = AsposeHelper.TransPdfDecrypt(strInFile, strOutFile, strRangeAll, strPWD);
            }
            else if (CvtType.EN_CVT_PDF_ENCRYPT == eCvtType)
            {
                ret = AsposeHelper.TransPdfEncrypt(strInFile, strOutFile, strRangeAll, strPWD);
            }
            else if (CvtType.EN_CVT_PDF_EXTR_IMG_JPG == eCvtType)
            {
                ret = AsposeHelper.TransPdfExtrImg(strInFile, strOutFile, strRangeAll, strPWD);
            }
            else if (CvtType.EN_CVT_PDF_EXTR_IMG_PNG == eCvtType)
            {
                ret = AsposeHelper.TransPdfExtrImg(strInFile, strOutFile, strRangeAll, strPWD);
            }
            else if (CvtType.EN_CVT_PDF_EXTR_IMG_BMP == eCvtType)
            {
                ret = AsposeHelper.TransPdfExtrImg(strInFile, strOutFile, strRangeAll, strPWD);
            }

            return ret;
        }
        /// <summary>
        /// Layout is args[0] type and args[1] output, then one triple per input of path, range and
        /// password. At least eight arguments means at least two inputs, and the count after the
        /// first two must divide by three. For example, 8 arguments give (8 - 2) / 3 = 2 inputs and
        /// 11 give 3, while 9 or 10 are rejected.
        /// </summary>
        private static int TransPdfMerge(string[] args)
        {
            if (args.Length < 8)
            {
                return AsposeHelper.QY_COMMAND_ERROR;
            }
            if (((args.Length - 2) % 3) != 0)
            {
                return AsposeHelper.QY_COMMAND_ERROR;
            }
            int nInputFiles = (args.Length - 2) / 3;
            string strOutFile = args[1];
            List<Common.InFiles> lstInputFiles = new List<Common.InFiles>();
            bool isVip = Common.IsVIP();
            for (int i=0; i< nInputFiles; i++)
            {
                // InFiles is assigned field by field without construction, which C# allows only
                // for a struct, so each Add stores its own copy.
                Common.InFiles tmpInFile;
                tmpInFile.strInPath = args[2 + i * 3];
                tmpInFile.strRange = args[2 + i * 3 + 1];
                if (!isVip)
                {
                    tmpInFile.strRange = "1-1";
                }
                // The password slot is positional for every input, so an input without a password
                // still needs an argument in that place.
                tmpInFile.strPwd = args[2 + i * 3 + 2];
                lstInputFiles.Add(tmpInFile);
            }


            // The merge result code is returned directly; beyond the argument count, nothing about
            // the inputs is checked here.
            return  AsposeHelper.TransPdfMerge(strOutFile, lstInputFiles);
        }
    }

}
