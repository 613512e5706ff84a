/*
 * Removes form-feed page breaks at the end of Aspose.Words content. ProcessSection finds the last
 * run anywhere under a section's last Body and, if that run ends in a form feed, passes it to
 * RemovePageBreak. RemovePageBreak deletes or trims the run, then removes its paragraph once the
 * paragraph is empty.
 */
using System;
using System.Linq;
using Aspose.Words;

namespace PritaBex
{
    internal class SplitPageBreakCorrector
    {
        private const string PageBreakStr = "\f";
        private const char PageBreak = '\f';

        /// <summary>
        /// 处理sections
        /// </summary>
        /// <param name="section"></param>
        public static void ProcessSection(Section section)
        {
            if (section.ChildNodes.Count == 0)
                return;

            var lastBody = section.ChildNodes.OfType<Body>().LastOrDefault();
            var end = lastBody?.GetChildNodes(NodeType.Run, true).OfType<Run>().LastOrDefault();
            if (end != null && end.Text.EndsWith(PageBreakStr))
                RemovePageBreak(end);
        }

        /// <summary>
        /// 处理段落
        /// </summary>
        /// <param name="paragraph"></param>
        public void RemovePageBreakFromParagraph(Paragraph paragraph)
        {
            //检查字符  
            var run = paragraph.FirstChild as Run;
            // Only a first run whose whole text is one form feed is removed; "\fx" or "x\f" is
            // left as is.
            if (run != null && run.Text == PageBreakStr)
            {
                paragraph.RemoveChild(run);
            }
        }
        /// <summary>
        /// 处理最后一段
        /// </summary>
        /// <param name="paragraph"></param>
        private void ProcessLastParagraph(Paragraph paragraph)
        {
            // Only a run as the last child is handled; any other node type leaves the paragraph
            // unchanged.
            var lastNode = paragraph.ChildNodes[paragraph.ChildNodes.Count - 1];
            if (lastNode.NodeType != NodeType.Run)
                return;

            RemovePageBreak((Run)lastNode);
        }

        private static void RemovePageBreak(Run run)
        {
            var paragraph = run.ParentParagraph;

            // A run of just "\f" is removed, while "end\f\f" is trimmed of every trailing form
            // feed to "end".
            if (run.Text == PageBreakStr)
                paragraph.RemoveChild(run);
            else if (run.Text.EndsWith(PageBreakStr))
                run.Text = run.Text.TrimEnd(PageBreak);

            if (paragraph.ChildNodes.Count == 0)
                paragraph.ParentNode.RemoveChild(paragraph);
        }
    }
}
