using System;
using System.Collections.Generic;
using System.Net;
using HtmlAgilityPack;

namespace XSpider.Services
{
    /// <summary>
    /// A page loaded from its address or from its source.
    /// </summary>
    public class HtmlParser
    {
        public string Url { get; private set; }
        public HtmlDocument Document { get; private set; }

        public HtmlParser()
        {
            Url = string.Empty;
            Document = new HtmlDocument();
            Document.LoadHtml(string.Empty);
        }

        public HtmlParser(string pageSource) : this()
        {
            Document.LoadHtml(pageSource);
        }

        /// <summary>
        /// Downloads the page; false when the address can't be loaded.
        /// </summary>
        public bool Load(string url)
        {
            try
            {
                HtmlWeb web = new HtmlWeb();
                HtmlDocument document = web.Load(url);
                if (web.StatusCode != HttpStatusCode.OK)
                {
                    return false;
                }

                Document = document;
                Url = url;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The href of every anchor, as written in the page.
        /// </summary>
        public List<string> GetLinks()
        {
            List<string> links = new List<string>();
            HtmlNodeCollection anchors = Document.DocumentNode.SelectNodes("//a[@href]");
            if (anchors != null)
            {
                foreach (HtmlNode anchor in anchors)
                {
                    links.Add(anchor.GetAttributeValue("href", string.Empty));
                }
            }
            return links;
        }

        /// <summary>
        /// The text of each node that the expression matches, or its HTML when outerHtml is set.
        /// </summary>
        public List<string> ExecuteXPath(string expression, bool outerHtml)
        {
            List<string> values = new List<string>();
            HtmlNodeCollection nodes = Document.DocumentNode.SelectNodes(expression);
            if (nodes != null)
            {
                foreach (HtmlNode node in nodes)
                {
                    values.Add(outerHtml ? node.OuterHtml : node.InnerText);
                }
            }
            return values;
        }

        /// <summary>
        /// Writes the page as XML; false when it can't be written.
        /// </summary>
        public bool ToXmlFile(string fileName)
        {
            Document.OptionOutputAsXml = true;
            try
            {
                Document.Save(fileName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                Document.OptionOutputAsXml = false;
            }
        }
    }
}
