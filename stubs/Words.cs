// 替身：Aspose.Words 中 src/ 调用的成员。
// 排版交给 LibreOffice（.doc、.txt 先转成 .docx；页数、PDF 与图片都来自 LibreOffice 的 PDF），pdftoppm 画页，pdftotext 取每页文字。
// 节点就是 .docx 里 word/document.xml 的元素（System.Xml.Linq）：Section = w:document，Body = w:body，Paragraph = w:p，Run = w:r，Table = w:tbl。
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using AsposeStubs;

namespace Aspose.Words
{
    public enum SaveFormat { Pdf, Png, Jpeg, Bmp }

    public enum NodeType { Section, Body, Paragraph, Run, Table }

    public class Document
    {
        internal static readonly XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        private const string strPart = "word/document.xml";
        private readonly string strDocx;
        private readonly XDocument xml;

        private Document(string strDocx, XDocument xml)
        {
            this.strDocx = strDocx;
            this.xml = xml;
        }

        /// <summary>
        ///     .doc 与 .txt 先由 LibreOffice 转成 .docx（文字里的 \f 成为分页符）
        /// </summary>
        public Document(string path, Loading.LoadOptions loadOptions)
        {
            // The loadOptions argument is never read in this stub, so a Password does not open an
            // encrypted file, unlike Aspose.Words, which decrypts with LoadOptions.Password.
            var ext = Path.GetExtension(path).ToLower();
            strDocx = Tool.CopyIn(path, "doc" + ext);
            if (ext == ".txt")
                strDocx = Tool.Office(strDocx, "docx", "Text (encoded):UTF8");
            else if (ext != ".docx")
                strDocx = Tool.Office(strDocx, "docx");
            using (var zip = ZipFile.OpenRead(strDocx))
            using (var stream = zip.GetEntry(strPart).Open())
                xml = XDocument.Load(stream);
        }

        /// <summary>
        /// Always exactly one section here, wrapping w:document, whereas Aspose.Words gives one
        /// Section for each section of the document.
        /// </summary>
        public NodeCollection Sections => new NodeCollection(new Node[] { new Section(xml.Root) });

        /// <summary>
        ///     LibreOffice 排出的页数
        /// </summary>
        public int PageCount => Tool.PdfPages(Pdf());

        /// <summary>
        ///     当前节点写回 .docx，再由 LibreOffice 转成 PDF
        /// </summary>
        private string Pdf()
        {
            var file = Path.Combine(Tool.NewDir(), "doc.docx");
            File.Copy(strDocx, file);
            using (var zip = ZipFile.Open(file, ZipArchiveMode.Update))
            {
                zip.GetEntry(strPart).Delete();
                using (var stream = zip.CreateEntry(strPart).Open())
                    xml.Save(stream);
            }
            return Tool.Office(file, "pdf");
        }

        /// <summary>
        ///     按每页的文字找出每个正文块（w:p、w:tbl）所在的页，留下第 index 页（从 0 起）起 count 页的块
        /// </summary>
        public Document ExtractPages(int index, int count)
        {
            // Unlike Aspose.Words, which cuts pages from its own layout, a block here lands on the
            // page where its first 20 non-space characters are found, and a block without text
            // stays on the page of the block before it.
            var pages = Tool.Text(Pdf(), 0).Split('\f').Select(Plain).ToArray();
            var copy = new XDocument(xml);
            var body = copy.Root.Element(w + "body");
            int nPage = 0, nPos = 0;
            foreach (var block in body.Elements().Where(e => e.Name == w + "p" || e.Name == w + "tbl").ToList())
            {
                var text = Plain(string.Concat(block.Descendants(w + "t").Select(t => t.Value)));
                if (text.Length > 0)
                {
                    var head = text.Substring(0, Math.Min(20, text.Length));
                    for (var p = nPage; p < pages.Length; p++)
                    {
                        var found = pages[p].IndexOf(head, p == nPage ? nPos : 0, StringComparison.Ordinal);
                        if (found < 0)
                            continue;
                        nPage = p;
                        nPos = found + head.Length;
                        break;
                    }
                }
                if (nPage < index || nPage >= index + count)
                    block.Remove();
            }
            return new Document(strDocx, copy);
        }

        private static string Plain(string text)
        {
            return new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());
        }

        public void Save(string path, SaveFormat format)
        {
            if (format == SaveFormat.Pdf)
                File.Copy(Pdf(), path, true);
            else
                Save(path, new Saving.ImageSaveOptions(format));
        }

        /// <summary>
        ///     第 PageSet 页以 Resolution dpi 画成图片
        /// </summary>
        public void Save(string path, Saving.ImageSaveOptions options)
        {
            var strKind = options.format == SaveFormat.Jpeg ? "jpeg" : options.format == SaveFormat.Png ? "png" : "bmp";
            using (var output = File.Create(path))
                Tool.Picture(Pdf(), options.PageSet.nIndex + 1, options.Resolution, strKind, output);
        }
    }

    public class NodeCollection : IEnumerable
    {
        private readonly Node[] nodes;

        internal NodeCollection(Node[] nodes) { this.nodes = nodes; }

        public int Count => nodes.Length;

        public Node this[int index] => nodes[index];

        public IEnumerator GetEnumerator() => nodes.GetEnumerator();
    }

    public abstract class Node
    {
        internal readonly XElement element;

        internal Node(XElement element, NodeType type)
        {
            this.element = element;
            NodeType = type;
        }

        public NodeType NodeType { get; }

        /// <summary>
        /// A parent that is none of the five wrapped kinds, such as a table cell, or the parent of
        /// a Section, gives null in this stub, unlike Aspose.Words, which returns the Cell or the
        /// Document.
        /// </summary>
        public CompositeNode ParentNode => (CompositeNode)Wrap(element.Parent);

        public Paragraph ParentParagraph => element.Ancestors(Document.w + "p").Select(e => new Paragraph(e)).FirstOrDefault();

        /// <summary>
        ///     把元素包成节点；不是节点的元素（属性等）为 null
        /// </summary>
        internal static Node Wrap(XElement e)
        {
            if (e == null)
                return null;
            var name = e.Name.LocalName;
            if (name == "document") return new Section(e);
            if (name == "body") return new Body(e);
            if (name == "p") return new Paragraph(e);
            if (name == "r") return new Run(e);
            if (name == "tbl") return new Table(e);
            return null;
        }
    }

    public abstract class CompositeNode : Node
    {
        internal CompositeNode(XElement element, NodeType type) : base(element, type) { }

        public NodeCollection ChildNodes => new NodeCollection(element.Elements().Select(Wrap).Where(n => n != null).ToArray());

        public Node FirstChild => ChildNodes.Count > 0 ? ChildNodes[0] : null;

        public void RemoveChild(Node node) { node.element.Remove(); }

        public NodeCollection GetChildNodes(NodeType type, bool isDeep)
        {
            var elements = isDeep ? element.Descendants() : element.Elements();
            return new NodeCollection(elements.Select(Wrap).Where(n => n != null && n.NodeType == type).ToArray());
        }
    }

    public class Section : CompositeNode
    {
        internal Section(XElement element) : base(element, NodeType.Section) { }
    }

    public class Body : CompositeNode
    {
        internal Body(XElement element) : base(element, NodeType.Body) { }
    }

    public class Paragraph : CompositeNode
    {
        internal Paragraph(XElement element) : base(element, NodeType.Paragraph) { }
    }

    public class Table : CompositeNode
    {
        internal Table(XElement element) : base(element, NodeType.Table) { }
    }

    public class Run : Node
    {
        internal Run(XElement element) : base(element, NodeType.Run) { }

        /// <summary>
        ///     w:t 为文字，w:tab 为 \t，分页的 w:br 为 \f
        /// </summary>
        public string Text
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var e in element.Elements())
                {
                    if (e.Name == Document.w + "t") sb.Append(e.Value);
                    else if (e.Name == Document.w + "tab") sb.Append('\t');
                    else if (e.Name == Document.w + "br" && (string)e.Attribute(Document.w + "type") == "page") sb.Append('\f');
                }
                return sb.ToString();
            }
            set
            {
                var w = Document.w;
                element.Elements().Where(e => e.Name == w + "t" || e.Name == w + "tab" || e.Name == w + "br").Remove();
                foreach (var part in System.Text.RegularExpressions.Regex.Split(value, "([\t\f])").Where(s => s.Length > 0))
                {
                    if (part == "\t") element.Add(new XElement(w + "tab"));
                    else if (part == "\f") element.Add(new XElement(w + "br", new XAttribute(w + "type", "page")));
                    else element.Add(new XElement(w + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), part));
                }
            }
        }
    }
}

namespace Aspose.Words.Loading
{
    public class LoadOptions
    {
        public string Password { get; set; }
    }
}

namespace Aspose.Words.Saving
{
    public class PageSet
    {
        internal readonly int nIndex;

        public PageSet(int page) { nIndex = page; }
    }

    /// <summary>
    ///     ImageBrightness 与 ImageContrast 只设为 0.5，即不变
    /// </summary>
    public class ImageSaveOptions
    {
        internal readonly SaveFormat format;

        public ImageSaveOptions(SaveFormat saveFormat) { format = saveFormat; }

        public PageSet PageSet { get; set; } = new PageSet(0);
        /// <summary>
        /// Brightness and contrast are stored but never applied to the picture in this stub, unlike
        /// Aspose.Words, which adjusts the rendered image with them.
        /// </summary>
        public float ImageBrightness { get; set; }
        public float ImageContrast { get; set; }
        public float Resolution { get; set; } = 96;
    }
}
