/*
 * Static helpers for the Windows Forms UI. They open topics in a help file beside the executable,
 * make a random XML file path in the same folder, and apply an XSLT stylesheet to an XML file,
 * writing the result to another file. They also mirror an XmlNode tree into TreeView nodes and
 * open a URL through the shell. The transform helpers report failure by returning false rather
 * than throwing.
 */
using System.Windows.Forms;
using System.IO;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Text;
using System.Xml;
using System.Diagnostics;
using HtmlAgilityPack;

namespace XSpider.Services
{
    public class Utility
    {
        public static void ShowHelp(Control parent, EnumHelpTopic helpTopic)
        {
            string urlAnchor = string.Empty;
            // The path is taken from the executable's folder, so C:\App\x.exe gives
            // C:\App\obcrawler.chm.
            string strHelpFile = string.Format(@"{0}\{1}", Path.GetDirectoryName(Application.ExecutablePath), "obcrawler.chm");
            if (File.Exists(strHelpFile))
            {
                // Each topic maps to a page inside the help file. Any value not listed falls back
                // to Introduction.htm.
                switch (helpTopic)
                { 
                    case EnumHelpTopic.ProjectSettings:
                        urlAnchor = "Create new project.htm";
                        break;

                    case EnumHelpTopic.TemplateConfig:
                        urlAnchor = "ConfigureTemplate.htm";
                        break;

                    case EnumHelpTopic.ExtactData:
                        urlAnchor = "Extract Data.htm";
                        break;

                    case EnumHelpTopic.RssFeed:
                        urlAnchor = "RSS Feed.htm";
                        break;

                    case EnumHelpTopic.Purchase:
                        urlAnchor = "Registration and Purchase.htm";
                        break;

                    default:
                        urlAnchor = "Introduction.htm";
                        break;
                }

                Help.ShowHelp(parent, strHelpFile, HelpNavigator.Topic, urlAnchor);
            }
            else
            {
                MessageBox.Show(string.Format("Unable to locate Help file '{0}'", strHelpFile),"Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        public static string GetNewXmlFileName()
        {
            // GetRandomFileName yields a name such as "a1b2c3d4.xyz". Dropping its extension gives
            // "<exe folder>\a1b2c3d4.xml". No check is made that the file is absent.
            string strXmlFile = string.Format(@"{0}\{1}.xml", Path.GetDirectoryName(Application.ExecutablePath), Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            return strXmlFile;
        }

        /// <summary>
        /// Returns true only when loading the XML, compiling the stylesheet from its path and
        /// writing the output all succeed. Any exception yields false with no detail.
        /// </summary>
        public static bool TransformXml(string sXmlPath, string sXslPath, string resultXml)
        {
            try
            {
                XPathDocument myXPathDoc = new XPathDocument(sXmlPath);
                XslCompiledTransform myXslTrans = new XslCompiledTransform();
                myXslTrans.Load(sXslPath);
                // The writer creates or overwrites resultXml, using the system's default encoding.
                using (XmlTextWriter myWriter = new XmlTextWriter(resultXml, Encoding.Default))
                {
                    myXslTrans.Transform(myXPathDoc, null, myWriter);
                    myWriter.Close();
                }

                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Same steps as the path overload, but the stylesheet comes from an already loaded
        /// XmlDocument.
        /// </summary>
        public static bool TransformXml(string sXmlPath, XmlDocument xslDoc, string resultXml)
        {
            try
            {
                XPathDocument myXPathDoc = new XPathDocument(sXmlPath);
                XslCompiledTransform myXslTrans = new XslCompiledTransform();
                myXslTrans.Load(xslDoc);
                using (XmlTextWriter myWriter = new XmlTextWriter(resultXml, Encoding.Default))
                {
                    myXslTrans.Transform(myXPathDoc, null, myWriter);
                    myWriter.Close();
                }

                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Adds a node for xmlNode under treeNodes, then recurses into its attributes and children,
        /// so the tree mirrors the whole subtree.
        /// </summary>
        public static void ConvertXmlNodeToTreeNode(XmlNode xmlNode, TreeNodeCollection treeNodes)
        {
            // The node starts with the raw name. Types not matched below, such as entity
            // references or a document ("#document"), keep it.
            TreeNode newTreeNode = treeNodes.Add(xmlNode.Name);
            switch (xmlNode.NodeType)
            {
                case XmlNodeType.ProcessingInstruction:
                case XmlNodeType.XmlDeclaration:
                    newTreeNode.Text = "<?" + xmlNode.Name + " " + xmlNode.Value + "?>";
                    break;
                case XmlNodeType.Element:
                    newTreeNode.Text = "<" + xmlNode.Name + ">";
                    break;
                case XmlNodeType.Attribute:
                    newTreeNode.Text = "ATTRIBUTE: " + xmlNode.Name;
                    break;
                case XmlNodeType.Text:
                case XmlNodeType.CDATA:
                    newTreeNode.Text = xmlNode.Value;
                    break;
                case XmlNodeType.Comment:
                    newTreeNode.Text = "<!--" + xmlNode.Value + "-->";
                    break;
                case XmlNodeType.EntityReference:
                    break;
                case XmlNodeType.Entity:
                    break;
            }
            // Attributes is null for non-element nodes. Attributes are added before child nodes.
            if (xmlNode.Attributes != null)
            {
                foreach (XmlAttribute attr in xmlNode.Attributes)
                {
                    ConvertXmlNodeToTreeNode(attr, newTreeNode.Nodes);
                }
            }
            foreach (XmlNode childNode in xmlNode.ChildNodes)
            {
                ConvertXmlNodeToTreeNode(childNode, newTreeNode.Nodes);
            }
        }

        /// <summary>
        /// A null or empty URL does nothing. Otherwise the trimmed URL is handed to Process.Start,
        /// and any failure is shown in a message box titled "Spider".
        /// </summary>
        public static void OpenUrlInBrowser(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                try
                {
                    Process.Start(url.Trim());
                }
                catch(System.Exception ex)
                {
                    MessageBox.Show(ex.Message, "Spider");
                }
            }
        }
    }
}
