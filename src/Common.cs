using System;
using System.IO;
using System.Linq;

namespace PritaBex
{
    /// <summary>
    ///     公用方法
    /// </summary>
    internal class Common
    {
        //授权文件，放在程序旁边
        public const string strLicenseFile = "Aspose.Total.lic";

        /// <summary>
        ///     合并时的输入文件
        /// </summary>
        public struct InFiles
        {
            public string strInPath;
            public string strRange;
            public string strPwd;
        }

        /// <summary>
        ///     设置Aspose组件授权
        /// </summary>
        /// <param name="eModule">组件，EN_ASMD_TOTAL为全部</param>
        /// <returns>QY_SUCCESS，授权被拒时QY_ASPOSEVER_ERR</returns>
        public static int AuthAsposeID(AsposeModule eModule)
        {
            // The path is built from the application base directory, so the lookup does not depend
            // on the current working directory.
            var strPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strLicenseFile);
            var bAll = eModule == AsposeModule.EN_ASMD_TOTAL;
            try
            {
                // Modules are licensed in the order PDF, Words, Slides, Cells. With EN_ASMD_TOTAL,
                // a throw from one of them skips the ones after it.
                if (bAll || eModule == AsposeModule.EN_ASMD_PDF)
                    new Aspose.Pdf.License().SetLicense(strPath);
                if (bAll || eModule == AsposeModule.EN_ASMD_WORD)
                    new Aspose.Words.License().SetLicense(strPath);
                if (bAll || eModule == AsposeModule.EN_ASMD_SLIDER)
                    new Aspose.Slides.License().SetLicense(strPath);
                if (bAll || eModule == AsposeModule.EN_ASMD_CELL)
                    new Aspose.Cells.License().SetLicense(strPath);
            }
            catch (Exception)
            {
                return AsposeHelper.QY_ASPOSEVER_ERR;
            }
            return AsposeHelper.QY_SUCCESS;
        }

        /// <summary>
        ///     向VIP账户服务查询本机序列号是否为VIP
        /// </summary>
        public static bool IsVIP()
        {
            return VipAccount.VipService.IsVip(HardwareInfo.strSerialNum);
        }

        /// <summary>
        ///     范围a-b以外的页（从1起，升序）；范围不是a-b时为空
        /// </summary>
        /// <param name="strRange">页码范围</param>
        /// <param name="nCount">总页数</param>
        public static int[] GetPageIndexToDelete(string strRange, int nCount)
        {
            var strs = strRange.Split('-');
            int nStart, nEnd;
            // Anything but two parseable parts gives an empty array: "7", "a-3" and "-2-5" (which
            // splits into three parts) all do.
            if (strs.Length != 2 || !int.TryParse(strs[0], out nStart) || !int.TryParse(strs[1], out nEnd))
                return new int[0];
            // Example: "3-5" with nCount 7 gives 1, 2, 6, 7. A reversed range such as "5-3" keeps
            // every page, and nCount 0 gives an empty array.
            return Enumerable.Range(1, nCount).Where(i => i < nStart || i > nEnd).ToArray();
        }

        /// <summary>
        ///     文字转为\uXXXX形式
        /// </summary>
        public static string String2Unicode(string strText)
        {
            return string.Concat(strText.Select(c => "\\u" + ((int)c).ToString("x4")));
        }
    }
}
