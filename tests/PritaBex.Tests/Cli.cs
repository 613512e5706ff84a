/*
 * Shared helpers for the test classes: the PritaBex entry point runs in-process through
 * reflection, inputs and outputs live under one temp directory per run, and external tools
 * (soffice, qpdf, img2pdf, pdftotext) build sample files and inspect results. The Lazy fixtures
 * build each sample PDF once, on first use, and every test after that reuses the same file.
 * Parallel test runs are switched off for the whole assembly because RunVip flips the static
 * VipService.Paid flag, which a concurrently running test would also see. Tool fails the calling
 * test on any nonzero exit code.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PritaBex.Tests
{
    /// <summary>
    ///     测试的公用部分：以用户给的参数运行程序入口，做小的输入文件，读出结果
    /// </summary>
    internal static class Cli
    {
        public static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pritabex-tests-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        ///     三页文字的 PDF（LibreOffice 从带分页符的文字做成）
        /// </summary>
        public static readonly Lazy<string> Pdf3 = new Lazy<string>(() => Office(Write("three.txt", "Page one text\fPage two text\fPage three text\n"), "pdf"));

        /// <summary>
        ///     有密码 secret 的三页 PDF
        /// </summary>
        public static readonly Lazy<string> SecretPdf = new Lazy<string>(() =>
        {
            // Reading Pdf3.Value first forces the plain PDF to be built; qpdf then writes an
            // AES-256 copy with both the user and the owner password set to secret.
            Tool("qpdf", "--encrypt", "secret", "secret", "256", "--", Pdf3.Value, At("secret.pdf"));
            return At("secret.pdf");
        });

        /// <summary>
        ///     一张 300x200 照片（杂色）做成的 PDF
        /// </summary>
        public static readonly Lazy<string> PhotoPdf = new Lazy<string>(() =>
        {
            // The fixed seed makes the noise the same on every run; red rises along x and blue
            // along y, so at x = 150 red is 150*255/300 = 127, and the random green gives the
            // image content that cannot be squeezed losslessly.
            var random = new Random(1);
            using (var bitmap = new Bitmap(300, 200, PixelFormat.Format24bppRgb))
            {
                for (var x = 0; x < 300; x++)
                    for (var y = 0; y < 200; y++)
                        bitmap.SetPixel(x, y, Color.FromArgb(x * 255 / 300, random.Next(256), y * 255 / 200));
                bitmap.Save(At("photo.png"), ImageFormat.Png);
            }
            Tool("img2pdf", "-o", At("photo.pdf"), At("photo.png"));
            return At("photo.pdf");
        });

        public static string At(string name) => Path.Combine(Dir, name);

        public static string Write(string name, string text)
        {
            File.WriteAllText(At(name), text);
            return At(name);
        }

        /// <summary>
        ///     运行程序入口，返回退出码
        /// </summary>
        public static int Run(params string[] args)
        {
            // Main is looked up as the assembly's entry point and its return value is cast to int,
            // so it must return int; an exception thrown inside Main reaches the test wrapped in a
            // TargetInvocationException.
            return (int)Assembly.Load("PritaBex").EntryPoint.Invoke(null, new object[] { args });
        }

        /// <summary>
        ///     以 VIP 身份运行（只在这一次调用里设置）
        /// </summary>
        public static int RunVip(params string[] args)
        {
            // The finally block resets the flag even when Run throws, so that later tests see the
            // unpaid answer again.
            VipAccount.VipService.Paid = true;
            try
            {
                return Run(args);
            }
            finally
            {
                VipAccount.VipService.Paid = false;
            }
        }

        public static string Tool(string exe, params string[] args)
        {
            // Each argument is wrapped in double quotes, so a path that contains spaces stays a
            // single argument.
            var info = new ProcessStartInfo(exe, string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (var p = Process.Start(info))
            {
                // All of stdout is read before waiting: waiting first could block for ever once
                // the child fills the pipe buffer.
                var output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
                return output;
            }
        }

        /// <summary>
        ///     LibreOffice 转换，返回结果路径
        /// </summary>
        public static string Office(string file, string format, string filter = null)
        {
            // Each conversion gets its own output directory, because soffice names the result
            // after the input file and two inputs with the same base name would otherwise
            // overwrite each other; the LibreOffice profile is kept under Dir/lo.
            var dir = Directory.CreateDirectory(At(Guid.NewGuid().ToString("N"))).FullName;
            var args = new[] { "--headless", "-env:UserInstallation=file://" + Dir + "/lo", "--convert-to", format, "--outdir", dir, file };
            Tool("soffice", filter == null ? args : new[] { "--infilter=" + filter }.Concat(args).ToArray());
            // For example, three.txt converted to pdf gives <new dir>/three.pdf.
            return Path.Combine(dir, Path.GetFileNameWithoutExtension(file) + "." + format);
        }

        /// <summary>
        ///     PDF 各页的文字（pdftotext 在每页后写 \f）
        /// </summary>
        public static string[] Pages(string pdf)
        {
            var text = Tool("pdftotext", pdf, "-");
            // The last character is the \f that follows the final page; it is dropped so the split
            // gives one entry per page, for example "A\fB\f" becomes ["A", "B"].
            return text.Remove(text.Length - 1).Split('\f');
        }

        /// <summary>
        ///     PDF 正好是原文的第二、三页
        /// </summary>
        public static void AssertPagesTwoAndThree(string pdf)
        {
            var pages = Pages(pdf);
            Assert.Equal(2, pages.Length);
            Assert.Contains("Page two", pages[0]);
            Assert.Contains("Page three", pages[1]);
        }

        /// <summary>
        ///     Office 文件某部分里全部 t 元素的文字，去掉空白
        /// </summary>
        public static string ZipText(string file, string part)
        {
            using (var zip = ZipFile.OpenRead(file))
            {
                var entry = zip.GetEntry(part);
                if (entry == null)
                    return null;
                using (var stream = entry.Open())
                {
                    // Matching on the local name t catches both w:t in Word parts and a:t in
                    // slides; whitespace is then stripped, so "Page one text" becomes
                    // "Pageonetext". A part that does not exist gives null, which lets a test
                    // prove that a slide is absent.
                    var text = string.Concat(XDocument.Load(stream).Descendants().Where(e => e.Name.LocalName == "t").Select(e => e.Value));
                    return new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());
                }
            }
        }

        /// <summary>
        ///     读出图片的宽
        /// </summary>
        public static int Width(string file)
        {
            using (var bitmap = new Bitmap(file))
                return bitmap.Width;
        }
    }
}
