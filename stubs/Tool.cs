// 替身的公用部分（不是 Aspose 的成员）：临时文件夹、外部程序与 LibreOffice 的调用。
// 外部程序只处理替身自己临时文件夹里的文件：输入用 System.IO 拷入，结果拷出。
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;

namespace AsposeStubs
{
    internal static class Tool
    {
        private static readonly string strRoot = Path.Combine(Path.GetTempPath(), "aspose-stubs-" + Process.GetCurrentProcess().Id);
        private static readonly object lockOffice = new object();
        private static int nDirs;

        static Tool()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(strRoot, true); } catch (Exception) { } };
        }

        /// <summary>
        ///     新建一个临时文件夹
        /// </summary>
        public static string NewDir()
        {
            var dir = Path.Combine(strRoot, Interlocked.Increment(ref nDirs).ToString());
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        ///     把文件拷进新的临时文件夹，名字为 strName
        /// </summary>
        public static string CopyIn(string path, string strName)
        {
            var file = Path.Combine(NewDir(), strName);
            File.Copy(path, file);
            return file;
        }

        /// <summary>
        ///     把流从当前位置起拷进新的临时文件夹
        /// </summary>
        public static string CopyIn(Stream stream, string strName)
        {
            var file = Path.Combine(NewDir(), strName);
            using (var fs = File.Create(file))
                stream.CopyTo(fs);
            return file;
        }

        /// <summary>
        ///     把文件写进流
        /// </summary>
        public static void CopyOut(string file, Stream stream)
        {
            var bytes = File.ReadAllBytes(file);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        ///     运行外部程序，返回其输出；失败时抛出带其消息的异常
        /// </summary>
        public static string Run(string strExe, params string[] args)
        {
            var info = new ProcessStartInfo(strExe, string.Join(" ", args.Select(a => "\"" + a.Replace("\"", "\\\"") + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (var p = Process.Start(info))
            {
                var err = p.StandardError.ReadToEndAsync();
                var strOut = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new Exception(strExe + ": " + err.Result.Trim());
                return strOut;
            }
        }

        /// <summary>
        ///     LibreOffice 把文件转成 strFormat，返回结果的路径（同一进程内一次一个）
        /// </summary>
        public static string Office(string file, string strFormat, string strFilter = null)
        {
            var dir = NewDir();
            var args = new[] { "--headless", "-env:UserInstallation=file://" + strRoot + "/lo-" + Process.GetCurrentProcess().Id, "--convert-to", strFormat, "--outdir", dir, file };
            if (strFilter != null)
                args = new[] { "--infilter=" + strFilter }.Concat(args).ToArray();
            lock (lockOffice)
                Run("soffice", args);
            var result = Path.Combine(dir, Path.GetFileNameWithoutExtension(file) + "." + strFormat.Split(':')[0]);
            if (!File.Exists(result))
                throw new Exception("LibreOffice could not convert " + Path.GetFileName(file));
            return result;
        }

        /// <summary>
        ///     PDF 的页数
        /// </summary>
        public static int PdfPages(string file)
        {
            return int.Parse(Run("qpdf", "--show-npages", file).Trim());
        }

        /// <summary>
        ///     pdftoppm 把 PDF 的第 nPage 页（从 1 起）画成 png 或 jpeg，返回图片路径
        /// </summary>
        public static string Ppm(string file, int nPage, double dpi, string strFormat)
        {
            var prefix = Path.Combine(NewDir(), "page");
            Run("pdftoppm", "-r", dpi.ToString(System.Globalization.CultureInfo.InvariantCulture), "-f", nPage.ToString(), "-l", nPage.ToString(), "-singlefile", "-" + strFormat, file, prefix);
            return prefix + (strFormat == "png" ? ".png" : ".jpg");
        }

        /// <summary>
        ///     PDF 的第 nPage 页画成 png、jpeg 或 bmp（PNG 经 System.Drawing 另存），写入流
        /// </summary>
        public static void Picture(string file, int nPage, double dpi, string strKind, Stream output)
        {
            if (strKind != "bmp")
                CopyOut(Ppm(file, nPage, dpi, strKind), output);
            else
                new Picture(Ppm(file, nPage, dpi, "png")).Save(output, ImageFormat.Bmp);
        }

        /// <summary>
        ///     pdftotext 取出 PDF 的文字（nPage 为 0 时取全部页）
        /// </summary>
        public static string Text(string file, int nPage)
        {
            return nPage > 0
                ? Run("pdftotext", "-f", nPage.ToString(), "-l", nPage.ToString(), "-layout", "-enc", "UTF-8", file, "-")
                : Run("pdftotext", "-layout", "-enc", "UTF-8", file, "-");
        }
    }

    /// <summary>
    ///     替身画出的图片，代替 System.Drawing.Bitmap 交给 src/：Save 经 FileStream 写出，MONO_IOMAP 才能处理 \ 路径
    /// </summary>
    public class Picture : IDisposable
    {
        private readonly string strPng;

        /// <summary>
        /// Unlike a Bitmap, a Picture keeps only the path of the rendered file and decodes it anew
        /// on every Save. Dispose deletes that file, so a later Save fails.
        /// </summary>
        internal Picture(string strPng) { this.strPng = strPng; }

        /// <summary>
        ///     删掉画出的 png
        /// </summary>
        public void Dispose() { File.Delete(strPng); }

        public void Save(string path, ImageFormat format)
        {
            using (var output = File.Create(path))
                Save(output, format);
        }

        internal void Save(Stream output, ImageFormat format)
        {
            using (var bitmap = new Bitmap(strPng))
                bitmap.Save(output, format);
        }
    }
}
