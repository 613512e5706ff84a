// 替身：Aspose.Words、Aspose.Cells、Aspose.Pdf、Aspose.Slides 的 License。
// 这里没有 Aspose 的授权服务：SetLicense 总是拒绝（抛出异常），也不模仿评估模式。
using System;

namespace Aspose.Words
{
    public class License
    {
        /// <summary>
        /// Always throws; the real one throws only on a missing or invalid license.
        /// </summary>
        public void SetLicense(string strPath) { throw new InvalidOperationException("Aspose.Words licence refused: " + strPath); }
    }
}

namespace Aspose.Cells
{
    public class License
    {
        public void SetLicense(string strPath) { throw new InvalidOperationException("Aspose.Cells licence refused: " + strPath); }
    }
}

namespace Aspose.Pdf
{
    public class License
    {
        public void SetLicense(string strPath) { throw new InvalidOperationException("Aspose.Pdf licence refused: " + strPath); }
    }
}

namespace Aspose.Slides
{
    public class License
    {
        public void SetLicense(string strPath) { throw new InvalidOperationException("Aspose.Slides licence refused: " + strPath); }
    }
}
