/*
 * Form where the user gives a starting address, an address filter and a grid of mapped names, then
 * starts a link crawl or a data crawl on WebSiteCrawler.Current. Both crawls run with CRAWL_LEVELS
 * levels and MAX_JOB_COUNT jobs; found links fill the list box, and each page's extracted tags are
 * added to the tree. The crawler's events are handed to the UI thread with BeginInvoke. The form
 * holds no filters itself: it reads them from SettingsManager by the grid's Id column when a data
 * crawl starts or the filter editor opens.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using XSpider.BO;
using XSpider.Data;
using XSpider.Services;

namespace XSpider
{
    /// <summary>
    /// The template form: the starting address, the mapped names of the template, and the link
    /// and data crawls over the site.
    /// </summary>
    public class frmBuiltTemplate : Form
    {
        // The crawler's comments allow at most 2 levels; its job caps are 0 until set.
        private const int CRAWL_LEVELS = 2;
        /// <summary>
        /// Set on the crawler before each start, so both crawls run with the same cap.
        /// </summary>
        private const int MAX_JOB_COUNT = 100;

        #region Private Members

        private Label label1;
        private TextBox txtStartingUrl;
        private Label label2;
        private TextBox txtFilterUrl;
        private Label label3;
        private DataGridView gridMappedNames;
        private DataGridViewTextBoxColumn colId;
        private DataGridViewTextBoxColumn colName;
        private Button cmdFilters;
        private Button cmdExtractLinks;
        private Button cmdExtractData;
        private Button cmdAbort;
        private Button cmdHelp;
        private ListBox lstLinks;
        private TreeView treeData;
        /// <summary>
        /// The handlers attached in the constructor are detached from this same object in Dispose,
        /// so the crawler no longer holds the form.
        /// </summary>
        private WebSiteCrawler crawler = WebSiteCrawler.Current;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructor

        public frmBuiltTemplate()
        {
            InitializeComponent();

            crawler.ExtractLinksUrlProcessed += new UrlParamEventHandler(OnExtractLinksUrlProcessed);
            crawler.ExtractDataUrlProcessed += new ExtractedDataEventHandler(OnExtractDataUrlProcessed);
        }

        #endregion

        #region Event/Handlers

        /// <summary>
        /// The crawler raises its events on pool threads, so they are handed to the form's thread.
        /// </summary>
        protected void OnExtractLinksUrlProcessed(object sender, UrlParamEventArgs e)
        {
            // BeginInvoke returns at once, and the add runs later on the form's thread; it needs
            // the form's window handle to exist.
            BeginInvoke(new MethodInvoker(() => lstLinks.Items.Add(e.UrlParam.Url)));
        }

        protected void OnExtractDataUrlProcessed(object sender, ExtractedDataEventArgs e)
        {
            // The XML is built here on the calling thread, so only the tree update runs on the
            // form's thread.
            string xml = e.PageTags.ToXml();
            BeginInvoke(new MethodInvoker(() => ShowPageTags(xml)));
        }

        private void cmdExtractLinks_Click(object sender, EventArgs e)
        {
            if (IsUrlSpecified())
            {
                // Links from an earlier run are cleared; the list then refills as the crawler
                // reports each processed address.
                lstLinks.Items.Clear();
                crawler.ExtractLinksMaxJobCount = MAX_JOB_COUNT;
                // Both boxes are trimmed, and an empty filter is passed on as it is.
                crawler.ExtractLinks(txtStartingUrl.Text.Trim(), txtFilterUrl.Text.Trim(), CRAWL_LEVELS);
            }
        }

        /// <summary>
        /// Extracts every mapped name of the grid, each through the filters stored under its Id.
        /// </summary>
        private void cmdExtractData_Click(object sender, EventArgs e)
        {
            if (IsUrlSpecified())
            {
                Template template = new Template();
                List<string> names = new List<string>();
                foreach (DataGridViewRow row in gridMappedNames.Rows)
                {
                    // The grid's blank row for new entries is skipped.
                    if (!row.IsNewRow)
                    {
                        MappedName mappedName = new MappedName();
                        mappedName.Id = GetMappedNameId(row);
                        mappedName.Name = Convert.ToString(row.Cells[colName.Index].Value);
                        // Filters are read from the settings file at this point, so edits saved in
                        // the filter editor count from the next crawl.
                        mappedName.Filters = SettingsManager.Current.GetTemplateFiltersByMappingId(mappedName.Id);
                        template.MappedNames.Add(mappedName);
                        // names keeps grid order and is passed beside the template.
                        names.Add(mappedName.Name);
                    }
                }

                // Old results are cleared; each page's tags add to the tree as they arrive.
                treeData.Nodes.Clear();
                crawler.ExtractDataMaxJobCount = MAX_JOB_COUNT;
                crawler.ExtractData(txtStartingUrl.Text.Trim(), txtFilterUrl.Text.Trim(), template, names, CRAWL_LEVELS);
            }
        }

        private void cmdAbort_Click(object sender, EventArgs e)
        {
            // Each crawl is aborted only while Busy, so Abort with nothing running does nothing.
            if (crawler.ExtractLinksCrawlerState == WebSiteCrawler.EnumCrawlerState.Busy)
            {
                crawler.ExtractLinksAbort();
            }
            if (crawler.ExtractDataCrawlerState == WebSiteCrawler.EnumCrawlerState.Busy)
            {
                crawler.ExtractDataAbort();
            }
        }

        /// <summary>
        /// Opens the filter editor on the filters of the selected mapped name.
        /// </summary>
        private void cmdFilters_Click(object sender, EventArgs e)
        {
            // The editor is disposed once its dialog closes.
            using (frmExtendedFilter frmFilter = new frmExtendedFilter())
            {
                // With no row selected, or with the new row current, the editor opens with no
                // MappingId set and no filters loaded.
                if (gridMappedNames.CurrentRow != null && !gridMappedNames.CurrentRow.IsNewRow)
                {
                    frmFilter.MappingId = GetMappedNameId(gridMappedNames.CurrentRow);
                    frmFilter.LoadFilters(frmFilter.MappingId);
                }
                frmFilter.ShowDialog(this);
            }
        }

        private void cmdHelp_Click(object sender, EventArgs e)
        {
            Utility.ShowHelp(this, EnumHelpTopic.TemplateConfig);
        }

        #endregion

        #region Methods

        private bool IsUrlSpecified()
        {
            if (string.IsNullOrEmpty(txtStartingUrl.Text.Trim()))
            {
                MessageBox.Show("Url is not specified", "Spider");
                return false;
            }
            return true;
        }

        private int GetMappedNameId(DataGridViewRow row)
        {
            int id;
            // TryParse leaves id at 0 on failure, so a blank or non-numeric Id cell maps to 0 and
            // reads the filters stored under MappingId 0.
            int.TryParse(Convert.ToString(row.Cells[colId.Index].Value), out id);
            return id;
        }

        private void ShowPageTags(string xml)
        {
            XmlDocument document = new XmlDocument();
            // LoadXml throws on text that isn't well-formed XML; the document element is then
            // handed to Utility.ConvertXmlNodeToTreeNode with the tree's root nodes.
            document.LoadXml(xml);
            Utility.ConvertXmlNodeToTreeNode(document.DocumentElement, treeData.Nodes);
        }

        #endregion

        #region Initialize Component

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing a new delegate for the same method and target detaches the one added in
                // the constructor.
                crawler.ExtractLinksUrlProcessed -= new UrlParamEventHandler(OnExtractLinksUrlProcessed);
                crawler.ExtractDataUrlProcessed -= new ExtractedDataEventHandler(OnExtractDataUrlProcessed);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls at fixed positions; the grid has two columns, colId, read as the
        /// mapped name's number, and colName.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtStartingUrl = new TextBox();
            this.label2 = new Label();
            this.txtFilterUrl = new TextBox();
            this.label3 = new Label();
            this.gridMappedNames = new DataGridView();
            this.colId = new DataGridViewTextBoxColumn();
            this.colName = new DataGridViewTextBoxColumn();
            this.cmdFilters = new Button();
            this.cmdExtractLinks = new Button();
            this.cmdExtractData = new Button();
            this.cmdAbort = new Button();
            this.cmdHelp = new Button();
            this.lstLinks = new ListBox();
            this.treeData = new TreeView();
            ((System.ComponentModel.ISupportInitialize) (this.gridMappedNames)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Starting Url";
            // 
            // txtStartingUrl
            // 
            this.txtStartingUrl.Location = new System.Drawing.Point(90, 12);
            this.txtStartingUrl.Name = "txtStartingUrl";
            this.txtStartingUrl.Size = new System.Drawing.Size(400, 20);
            this.txtStartingUrl.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Text = "Filter Url";
            // 
            // txtFilterUrl
            // 
            this.txtFilterUrl.Location = new System.Drawing.Point(90, 38);
            this.txtFilterUrl.Name = "txtFilterUrl";
            this.txtFilterUrl.Size = new System.Drawing.Size(400, 20);
            this.txtFilterUrl.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 68);
            this.label3.Name = "label3";
            this.label3.Text = "Mapped Names";
            // 
            // gridMappedNames
            // 
            this.gridMappedNames.Columns.AddRange(new DataGridViewColumn[] {
            this.colId,
            this.colName});
            this.gridMappedNames.Location = new System.Drawing.Point(12, 86);
            this.gridMappedNames.Name = "gridMappedNames";
            this.gridMappedNames.Size = new System.Drawing.Size(478, 130);
            this.gridMappedNames.TabIndex = 2;
            // 
            // colId
            // 
            this.colId.HeaderText = "Id";
            this.colId.Name = "colId";
            // 
            // colName
            // 
            this.colName.HeaderText = "Name";
            this.colName.Name = "colName";
            this.colName.Width = 300;
            // 
            // cmdFilters
            // 
            this.cmdFilters.Location = new System.Drawing.Point(12, 222);
            this.cmdFilters.Name = "cmdFilters";
            this.cmdFilters.Size = new System.Drawing.Size(90, 24);
            this.cmdFilters.TabIndex = 3;
            this.cmdFilters.Text = "Filters";
            this.cmdFilters.Click += new System.EventHandler(this.cmdFilters_Click);
            // 
            // cmdExtractLinks
            // 
            this.cmdExtractLinks.Location = new System.Drawing.Point(108, 222);
            this.cmdExtractLinks.Name = "cmdExtractLinks";
            this.cmdExtractLinks.Size = new System.Drawing.Size(90, 24);
            this.cmdExtractLinks.TabIndex = 4;
            this.cmdExtractLinks.Text = "Extract Links";
            this.cmdExtractLinks.Click += new System.EventHandler(this.cmdExtractLinks_Click);
            // 
            // cmdExtractData
            // 
            this.cmdExtractData.Location = new System.Drawing.Point(204, 222);
            this.cmdExtractData.Name = "cmdExtractData";
            this.cmdExtractData.Size = new System.Drawing.Size(90, 24);
            this.cmdExtractData.TabIndex = 5;
            this.cmdExtractData.Text = "Extract Data";
            this.cmdExtractData.Click += new System.EventHandler(this.cmdExtractData_Click);
            // 
            // cmdAbort
            // 
            this.cmdAbort.Location = new System.Drawing.Point(300, 222);
            this.cmdAbort.Name = "cmdAbort";
            this.cmdAbort.Size = new System.Drawing.Size(90, 24);
            this.cmdAbort.TabIndex = 6;
            this.cmdAbort.Text = "Abort";
            this.cmdAbort.Click += new System.EventHandler(this.cmdAbort_Click);
            // 
            // cmdHelp
            // 
            this.cmdHelp.Location = new System.Drawing.Point(400, 222);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.Size = new System.Drawing.Size(90, 24);
            this.cmdHelp.TabIndex = 7;
            this.cmdHelp.Text = "Help";
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // lstLinks
            // 
            this.lstLinks.Location = new System.Drawing.Point(12, 254);
            this.lstLinks.Name = "lstLinks";
            this.lstLinks.Size = new System.Drawing.Size(478, 290);
            this.lstLinks.TabIndex = 8;
            // 
            // treeData
            // 
            this.treeData.Location = new System.Drawing.Point(500, 12);
            this.treeData.Name = "treeData";
            this.treeData.Size = new System.Drawing.Size(380, 532);
            this.treeData.TabIndex = 9;
            // 
            // frmBuiltTemplate
            // 
            this.ClientSize = new System.Drawing.Size(892, 556);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtStartingUrl);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtFilterUrl);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.gridMappedNames);
            this.Controls.Add(this.cmdFilters);
            this.Controls.Add(this.cmdExtractLinks);
            this.Controls.Add(this.cmdExtractData);
            this.Controls.Add(this.cmdAbort);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.lstLinks);
            this.Controls.Add(this.treeData);
            this.Name = "frmBuiltTemplate";
            this.Text = "Template";
            ((System.ComponentModel.ISupportInitialize) (this.gridMappedNames)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
