/*
 * Tests Utility's XSLT transform, its mapping of XML into a TreeView, its generator of fresh XML
 * file names and the sort order of cached XML responses. Files are written to a new folder under
 * the temp path. The tests use loose files and forms controls and need no running site.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using XSpider.BO;
using XSpider.Services;
using Xunit;

namespace XSpider.Tests
{
    public class UtilityTests
    {
        /// <summary>
        /// Copies each tag's name attribute into an out element, so the sample input turns into
        /// &lt;out&gt;Price&lt;/out&gt;.
        /// </summary>
        private const string Xsl = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">"
            + "<xsl:template match=\"/\"><out><xsl:value-of select=\"//tag/@name\"/></out></xsl:template></xsl:stylesheet>";

        [Fact]
        public void TransformXmlWritesTheResultAndFailsOnABadStylesheet()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string xml = Path.Combine(dir, "in.xml"), xsl = Path.Combine(dir, "t.xsl"), result = Path.Combine(dir, "out.xml");
            File.WriteAllText(xml, "<PageTags><tags><tag name=\"Price\"/></tags></PageTags>");
            File.WriteAllText(xsl, Xsl);

            Assert.True(Utility.TransformXml(xml, xsl, result));
            Assert.Contains("<out>Price</out>", File.ReadAllText(result));

            XmlDocument xslDoc = new XmlDocument();
            xslDoc.LoadXml(Xsl.Replace("Price", "x"));
            File.Delete(result);
            // Runs the overload that takes an XmlDocument as the stylesheet, writing over the
            // deleted result file.
            Assert.True(Utility.TransformXml(xml, xslDoc, result));
            Assert.Contains("<out>Price</out>", File.ReadAllText(result));

            File.WriteAllText(xsl, "<not-a-stylesheet/>");
            // A document that is not a stylesheet makes the call return false rather than throw.
            Assert.False(Utility.TransformXml(xml, xsl, result));
            Assert.False(Utility.TransformXml(Path.Combine(dir, "missing.xml"), xslDoc, result));
        }

        [Fact]
        public void PageTagsToXmlMirrorsIntoATreeWithAttributesFirst()
        {
            PageTags pageTags = new PageTags { Url = "http://127.0.0.1/a.html" };
            pageTags.TagItemCollection.Add(new TagItem { Name = "Price", Values = new List<string> { "10" } });

            XmlDocument document = new XmlDocument();
            document.LoadXml(pageTags.ToXml());
            // A comment is added after the generated content to check how comment nodes are
            // rendered.
            document.DocumentElement.AppendChild(document.CreateComment("c"));
            TreeView tree = new TreeView();
            Utility.ConvertXmlNodeToTreeNode(document.DocumentElement, tree.Nodes);

            TreeNode root = tree.Nodes[0];
            Assert.Equal("<PageTags>", root.Text);
            // Nodes are read from the end: the path attribute is third from last, the tags element
            // second from last and the added comment last.
            Assert.Equal("ATTRIBUTE: path", root.Nodes[root.Nodes.Count - 3].Text);
            Assert.Equal("http://127.0.0.1/a.html", root.Nodes[root.Nodes.Count - 3].Nodes[0].Text);
            Assert.Equal("<!--c-->", root.Nodes[root.Nodes.Count - 1].Text);

            TreeNode tag = root.Nodes[root.Nodes.Count - 2].Nodes[0];
            Assert.Equal("<tag>", tag.Text);
            Assert.Equal("ATTRIBUTE: name", tag.Nodes[0].Text);
            // The value sits three levels under the tag: the second child, then its first child,
            // then the text node.
            Assert.Equal("10", tag.Nodes[1].Nodes[0].Nodes[0].Text);
        }

        [Fact]
        public void GetNewXmlFileNameGivesAFreshXmlNameBesideTheExecutable()
        {
            string first = Utility.GetNewXmlFileName();
            Assert.EndsWith(".xml", first);
            // The name is built from the folder of the running executable.
            Assert.StartsWith(Path.GetDirectoryName(Application.ExecutablePath), first);
            // Two calls in a row must not return the same name.
            Assert.NotEqual(first, Utility.GetNewXmlFileName());
        }

        [Fact]
        public void CachedResponsesSortNewestFirstAndNullLast()
        {
            CachedXMLResponse older = new CachedXMLResponse("a", "<a/>");
            // The pause gives the two responses distinct creation times, so the sort order is
            // determined.
            Thread.Sleep(20);
            CachedXMLResponse newer = new CachedXMLResponse("b", "<b/>");
            List<CachedXMLResponse> list = new List<CachedXMLResponse> { older, newer };
            list.Sort();
            Assert.Equal(new[] { newer, older }, list);
            // A negative result against null places null after any response when sorting.
            Assert.True(older.CompareTo(null) < 0);
        }
    }
}
