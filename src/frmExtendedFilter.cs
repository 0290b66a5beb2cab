/*
 * Provides a Windows Forms editor for building, testing, ordering and saving the text filters
 * stored under one mapping id. A page is fetched from the Url box into htmlParser, and its XML
 * form is shown in the page-source viewer. The filter editor fields become a TemplateFilter
 * through BuildFilter. That filter can be run through WebSiteCrawler.Current.ExecuteFilter on the
 * page HTML or on the Result text, or added to the checked list. The list holds TemplateFilter
 * objects; deletions wait in a hidden list box, and both lists reach settingsManager only on Save,
 * after which the filters are reloaded from the store.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;
using ICSharpCode.TextEditor;
using XSpider.BO;
using HtmlAgilityPack;
using XSpider.Services;

namespace XSpider
{
    public class frmExtendedFilter : Form
    {
        #region Private Members

        private StatusStrip statusStrip1;
        private ToolStrip toolStrip1;
        private SplitContainer splitContainer1;
        private TextBox txtUrl;
        private TextEditorControl txtPageSource;
        private Button cmdExtractUrl;
        private System.Windows.Forms.Label label1;
        private GroupBox groupBox1;
        private Button cmdDeleteFilter;
        private Button cmdMoveFilterDown;
        private Button cmdMoveFilterUp;
        private Button cmdExecSelectedFilters;
        /// <summary>
        /// Holds TemplateFilter objects; its order is the order in which checked filters are
        /// chained and saved, and its check marks mirror each filter's Selected flag.
        /// </summary>
        private CheckedListBox cblstFilters;
        private Label label2;
        private Button cmdAddToFilters;
        private RichTextBox txtFilterResult;
        private Label label3;
        private Button cmdTestFilterResult;
        private Button cmdTestFilterPageSource;
        private ComboBox cboxFilterType;
        private Label label4;
        /// <summary>
        /// Keeps the page from the last successful Load in cmdExtractXml_Click; the page-source and
        /// chained-filter handlers read its DocumentNode as their input.
        /// </summary>
        private HtmlParser htmlParser = new HtmlParser();
        private XSpider.Data.SettingsManager settingsManager = XSpider.Data.SettingsManager.Current;
        private TextBox txtFilterValueExt;
        private TextBox txtFilterValue;
        private Label lblFilterExtName;
        private Label lblFilterName;
        private GroupBox grpMultipleResults;
        private Label lblTakeRangeFrom;
        private RadioButton radTakeRange;
        private RadioButton radTakeAll;
        private CheckBox chkTakeLast;
        private NumericUpDown numTakeTo;
        private Label lblTakeRangeTo;
        private NumericUpDown numTakeFrom;
        private Label label9;
        private Label label5;
        private Button cmdRefreshFilters;
        private TextBox txtMappedNameId;
        private Button cmdUpdateFilter;
        private Button cmdSaveFilters;
        /// <summary>
        /// Hidden queue of stored filters (Id &gt; 0) removed from cblstFilters; SaveFilters
        /// deletes them from the store and LoadFilters empties the queue.
        /// </summary>
        private ListBox lboxFiltersDeleted;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructor
        
        public frmExtendedFilter()
        {
            InitializeComponent();

            // Runs before AddHandlers, so selecting the default type raises no OnFilterTypeChanged
            // and the labels keep their designer text until the user changes the type.
            LoadFilterTypes(EnumFilterType.Simple_Extraction);

            AddHandlers();
        }

        #endregion

        #region Event/Handlers

        private void AddHandlers()
        {
            cboxFilterType.SelectedIndexChanged += new EventHandler(OnFilterTypeChanged);
            cblstFilters.SelectedIndexChanged += new EventHandler(OnSelectedFilterIndexChanged);
            cmdAddToFilters.Click += new EventHandler(OnCreateNewFilter);
            cmdUpdateFilter.Click += new EventHandler(OnUpdateFilter);
            cmdDeleteFilter.Click += new EventHandler(OnDeleteFilter);
            cmdTestFilterPageSource.Click += new EventHandler(OnFilterPageSource);
            cmdTestFilterResult.Click += new EventHandler(OnFilterResult);
            cmdExecSelectedFilters.Click += new EventHandler(OnExecSelectedFilters);
            radTakeAll.CheckedChanged += new EventHandler(OnTakeAllChanged);
            cmdMoveFilterUp.Click += new EventHandler(OnMoveFilterUp);
            cmdMoveFilterDown.Click += new EventHandler(OnMoveFilterDown);
            cblstFilters.ItemCheck += new ItemCheckEventHandler(OnFilterItemCheck);
        }

        protected void OnTakeAllChanged(object sender, EventArgs e)
        {
            ShowTakeRange();
        }

        protected void OnMoveFilterUp(object sender, EventArgs e)
        {
            MoveFilter(-1);
        }

        protected void OnMoveFilterDown(object sender, EventArgs e)
        {
            MoveFilter(1);
        }

        /// <summary>
        /// ItemCheck fires before the check state changes, so the new state is read from e.NewValue
        /// rather than from the list.
        /// </summary>
        protected void OnFilterItemCheck(object sender, ItemCheckEventArgs e)
        {
            ((TemplateFilter) cblstFilters.Items[e.Index]).Selected = e.NewValue == CheckState.Checked;
        }

        /// <summary>
        /// Moves the selected filter one place. The two filters swap their Ids too, so that after
        /// Save the stored order, which is by Id, is the list order.
        /// </summary>
        private void MoveFilter(int offset)
        {
            // Example: index 2 with offset -1 gives other 1. The filter is removed at 2 and
            // reinserted at 1, which pushes the neighbour to 2. The first or last item cannot move
            // past the end, and nothing happens with no selection.
            int index = cblstFilters.SelectedIndex;
            int other = index + offset;
            if (index < 0 || other < 0 || other >= cblstFilters.Items.Count)
            {
                return;
            }

            TemplateFilter filter = (TemplateFilter) cblstFilters.Items[index];
            TemplateFilter neighbour = (TemplateFilter) cblstFilters.Items[other];
            int id = filter.Id;
            filter.Id = neighbour.Id;
            neighbour.Id = id;

            cblstFilters.Items.RemoveAt(index);
            cblstFilters.Items.Insert(other, filter);
            // A removed and reinserted item comes back unchecked, so its check mark is restored
            // from its Selected flag.
            cblstFilters.SetItemChecked(other, filter.Selected);
            // Setting SelectedIndex raises OnSelectedFilterIndexChanged, which reloads the moved
            // filter into the editor.
            cblstFilters.SelectedIndex = other;
        }


        protected void OnDeleteFilter(object sender, EventArgs e)
        {
            TemplateFilter filter = cblstFilters.SelectedItem as TemplateFilter;

            if (filter != null)
            {
                DialogResult result = MessageBox.Show("Delete selected filter?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                if (result == DialogResult.Yes)
                {
                    // Only filters already in the store are queued for deletion; a filter with no
                    // Id is just dropped from the list.
                    if (filter.Id > 0)
                    {
                        lboxFiltersDeleted.Items.Add(filter);
                    }

                    cblstFilters.Items.Remove(filter);

                    if (cblstFilters.Items.Count > 0)
                    {
                        // Selecting the last item loads it into the editor through the
                        // index-changed handler; on an empty list the editor is reset to a blank
                        // TemplateFilter instead.
                        cblstFilters.SelectedItem = cblstFilters.Items[cblstFilters.Items.Count - 1];
                    }
                    else
                    {
                        LoadFilter(null);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the editor fields into the selected filter object in place; nothing is stored
        /// until Save. The Selected flag and Id are left as they were.
        /// </summary>
        protected void OnUpdateFilter(object sender, EventArgs e)
        {
            TemplateFilter filter = cblstFilters.SelectedItem as TemplateFilter;

            if (filter != null)
            {
                FilterTypeName filterType = cboxFilterType.SelectedItem as FilterTypeName;
                if (filterType != null)
                {
                    filter.FilterType = filterType.Filter;
                }

                filter.IsTakeAll = radTakeAll.Checked;
                filter.IsTakeRangeToLast = chkTakeLast.Checked;
                filter.TakeRangeFrom = (int) numTakeFrom.Value;
                filter.TakeRangeTo = (int) numTakeTo.Value;
                filter.Value = txtFilterValue.Text.Trim();
                filter.ValueExt = txtFilterValueExt.Text.Trim();
            }

            // Repaints the list so its entries show the filter's updated ToString text.
            cblstFilters.Refresh();
        }

        /// <summary>
        /// New filters start checked (Selected = true) and have no Id, so OnDeleteFilter never
        /// queues them for deletion.
        /// </summary>
        protected void OnCreateNewFilter(object sender, EventArgs e)
        {
            TemplateFilter filter = BuildFilter();
            filter.Selected = true;

            AddToFilters(filter);
        }

        /// <summary>
        /// Builds a filter from the editor fields.
        /// </summary>
        private TemplateFilter BuildFilter()
        {
            TemplateFilter filter = new TemplateFilter();

            // When no type item is selected, the new filter keeps TemplateFilter's default
            // FilterType.
            FilterTypeName filterType = cboxFilterType.SelectedItem as FilterTypeName;
            if (filterType != null)
            {
                filter.FilterType = filterType.Filter;
            }

            filter.IsTakeAll = radTakeAll.Checked;
            filter.IsTakeRangeToLast = chkTakeLast.Checked;
            // The NumericUpDown values are decimals; From is limited to 1–50 and To to 0–50 by
            // InitializeComponent, so the int casts cannot overflow.
            filter.TakeRangeFrom = (int) numTakeFrom.Value;
            filter.TakeRangeTo = (int) numTakeTo.Value;
            filter.Value = txtFilterValue.Text.Trim();
            filter.ValueExt = txtFilterValueExt.Text.Trim();
            return filter;
        }

        /// <summary>
        /// Runs the editor's filter on the HTML of the page loaded last.
        /// </summary>
        protected void OnFilterPageSource(object sender, EventArgs e)
        {
            txtFilterResult.Text = WebSiteCrawler.Current.ExecuteFilter(BuildFilter(), htmlParser.Document.DocumentNode.InnerHtml);
        }

        /// <summary>
        /// Runs the editor's filter on the text now in Result.
        /// </summary>
        protected void OnFilterResult(object sender, EventArgs e)
        {
            txtFilterResult.Text = WebSiteCrawler.Current.ExecuteFilter(BuildFilter(), txtFilterResult.Text);
        }

        /// <summary>
        /// Chains the checked filters, in list order, from the HTML of the page loaded last.
        /// </summary>
        protected void OnExecSelectedFilters(object sender, EventArgs e)
        {
            string value = htmlParser.Document.DocumentNode.InnerHtml;
            // CheckedItems follows list order, and each output becomes the next input. Example:
            // with A and B checked and C unchecked, the Result is B applied to A's output on the
            // page HTML; with none checked it is the raw HTML.
            foreach (TemplateFilter filter in cblstFilters.CheckedItems)
            {
                value = WebSiteCrawler.Current.ExecuteFilter(filter, value);
            }
            txtFilterResult.Text = value;
        }

        private void AddToFilters(TemplateFilter filter)
        {
            if (filter != null)
            {
                string strFilter = filter.ToString();

                bool doesExist = false;

                //prevent duplicate
                foreach (object item in cblstFilters.Items)
                {
                    // Duplicates are judged only by display text, compared trimmed and
                    // lower-cased. A filter whose ToString matches an existing entry is dropped
                    // without a message.
                    if (item.ToString().Trim().ToLower() == strFilter.Trim().ToLower())
                    {
                        doesExist = true;
                        break;
                    }
                }

                if (!doesExist)
                {
                    cblstFilters.Items.Add(filter, filter.Selected);
                }
            }
        }

        protected void OnSelectedFilterIndexChanged(object sender, EventArgs e)
        {
            CheckedListBox listBox = sender as CheckedListBox;
            if (listBox != null)
            {

                TemplateFilter filter = listBox.SelectedItem as TemplateFilter;

                LoadFilter(filter);
            }
        }


        /// <summary>
        /// Reads the id from the text box; text that does not parse as an int gives 0, which makes
        /// SaveFilters do nothing.
        /// </summary>
        public int MappingId
        {
            get
            {
                int mappingId;
                int.TryParse(txtMappedNameId.Text, out mappingId);
                return mappingId;
            }
            set { txtMappedNameId.Text = value.ToString(); }
        }

        private void SaveFilters(int mappingId)
        {
            // A mapping id of 0 or below skips the whole save, including the queued deletions.
            if (mappingId > 0)
            {
                //save the filters
                foreach (object item in cblstFilters.Items)
                {
                    TemplateFilter filter = item as TemplateFilter;
                    if (filter != null)
                    {
                        // Filters are updated in list order, so the Ids that MoveFilter swapped
                        // are written with the matching order.
                        filter.Update(mappingId);
                    }
                }

                //delete removed filter
                foreach (object item in lboxFiltersDeleted.Items)
                {
                    TemplateFilter filter = item as TemplateFilter;
                    if (filter != null && filter.Id > 0)
                    {
                        settingsManager.DeleteTemplateFilter(filter.Id);
                    }
                }


                // Reloading rereads the Ids from the store and clears the deletion queue, so a
                // filter is not deleted twice by a second Save.
                LoadFilters(MappingId);
            }
        }

        protected void OnFilterTypeChanged(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            if (combo != null)
            {
                FilterTypeName filterType = combo.SelectedItem as FilterTypeName;
                if (filterType != null)
                {
                    SelectFilterType(filterType.Filter);
                }
            }
        }

        #endregion

        #region Methods

        private void LoadFilterTypes(EnumFilterType active)
        {
            // Removes the plain strings the designer put in the combo box and replaces them with
            // one FilterTypeName per enum value, in the order Enum.GetValues returns them.
            cboxFilterType.Items.Clear();
            
            Array items = System.Enum.GetValues(typeof(EnumFilterType));

            
            foreach (object item in items)
            {
                FilterTypeName nameType = new FilterTypeName((EnumFilterType) item);
                cboxFilterType.Items.Add(nameType);

                if (active == nameType.Filter)
                {
                    cboxFilterType.SelectedItem = nameType;
                }
            }
        }

        public void LoadFilter(TemplateFilter filter)
        {
            if (filter == null)
            {
                filter = new TemplateFilter();
            }

            // Keeps the loaded filter on the text box's Tag.
            txtFilterValue.Tag = filter;

            // The combo box is a DropDownList, so setting Text only selects an item whose text
            // matches exactly. A match raises OnFilterTypeChanged, which relabels the value
            // fields.
            cboxFilterType.Text = filter.FilterType.ToFilterName();
            
            txtFilterValue.Text = filter.Value;
            txtFilterValueExt.Text = filter.ValueExt;

            radTakeAll.Checked = filter.IsTakeAll;
            // Sets both radio buttons directly so the pair is consistent even when radTakeAll's
            // value does not change.
            radTakeRange.Checked = !radTakeAll.Checked;

            chkTakeLast.Checked = filter.IsTakeRangeToLast;

            // NumericUpDown throws ArgumentOutOfRangeException for a value outside its
            // Minimum–Maximum: 1–50 for From and 0–50 for To.
            numTakeFrom.Value = filter.TakeRangeFrom;
            numTakeTo.Value = filter.TakeRangeTo;

            // Called explicitly because OnTakeAllChanged fires only when radTakeAll actually
            // changes state.
            ShowTakeRange();
        }

        private void ShowTakeRange()
        {
            numTakeFrom.Visible = !radTakeAll.Checked;
            numTakeTo.Visible = !radTakeAll.Checked;
            chkTakeLast.Visible = !radTakeAll.Checked;

            lblTakeRangeFrom.Visible = !radTakeAll.Checked;
            lblTakeRangeTo.Visible = !radTakeAll.Checked;
        }


        public void LoadFilters(int mappingId)
        {
            // Clearing the deletion queue discards any deletions not yet saved.
            cblstFilters.Items.Clear();
            lboxFiltersDeleted.Items.Clear();
            
            List<TemplateFilter> filters = settingsManager.GetTemplateFiltersByMappingId(mappingId);
            if (filters != null)
            {
                foreach (TemplateFilter filter in filters)
                {
                    cblstFilters.Items.Add(filter, filter.Selected);
                }
            }

            // Selecting index 0 loads the first filter into the editor. When no filters come back,
            // the editor fields are left as they were.
            if (cblstFilters.Items.Count > 0)
            {
                cblstFilters.SelectedIndex = 0;
            }
        }

        private void SelectFilterType(EnumFilterType filterType)
        {
            // Resets both labels and hides the second box first, so types that need only one value
            // (XPath, regular expression) show a single field. A type missing from the switch
            // leaves both labels blank.
            lblFilterName.Text = "";
            lblFilterExtName.Text = "";
            txtFilterValueExt.Visible = false;
           

            switch (filterType)
            {
                case EnumFilterType.Simple_Extraction :
                    lblFilterName.Text = "Starts With";
                    lblFilterExtName.Text = "Ends With";
                    txtFilterValueExt.Visible = true;
                    break;
                case EnumFilterType.Simple_Replace:
                    lblFilterName.Text = "Find Tag";
                    lblFilterExtName.Text = "Replace With";
                    txtFilterValueExt.Visible = true;
                    break;
                case EnumFilterType.XPath_Expression:
                    lblFilterName.Text = "XPath Expression";
                    lblFilterExtName.Text = "";
                    break;
                case EnumFilterType.Regular_Expression:
                    lblFilterName.Text = "Regular Expression";
                    lblFilterExtName.Text = "";
                    break;
            }

        }

        #endregion

        #region Event/Handlers

        private void cmdExtractXml_Click(object sender, EventArgs e)
        {
          

            if (string.IsNullOrEmpty(txtUrl.Text))
            {
                MessageBox.Show("Url is not specified", "Spider");
                return;


            }
            
            // A failed Load shows the invalid-Url message. If the XML file cannot be written,
            // htmlParser still holds the new page and the viewer keeps the previous text.
            if (htmlParser.Load(txtUrl.Text))
            {

                // Each extraction writes to a new file name from Utility and then shows that file
                // in the editor control.
                string xmlFile = Utility.GetNewXmlFileName();
                if (htmlParser.ToXmlFile(xmlFile))
                {

                    //load the xml file into the viewer
                    txtPageSource.LoadFile(xmlFile);
                    txtPageSource.Refresh();
                    

                }

            }
            else
            {
                MessageBox.Show("Specified Url is invalid", "Spider");
            }
        }


        private void cmdRefreshFilters_Click(object sender, EventArgs e)
        {
            LoadFilters(MappingId);
        }

        private void cmdSaveFilters_Click(object sender, EventArgs e)
        {
            SaveFilters(MappingId);
        }

        #endregion

        #region Initialize Component

        /// <summary>
        /// Disposes the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The click handlers for Extract, Refresh and Save are wired here, and
        /// the others in AddHandlers. Defaults include Take All checked, Last checked, a mapping id
        /// text of "11" and the deletion-queue list box hidden.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmExtendedFilter));
            this.statusStrip1 = new StatusStrip();
            this.toolStrip1 = new ToolStrip();
            this.splitContainer1 = new SplitContainer();
            this.label9 = new Label();
            this.txtUrl = new TextBox();
            this.txtPageSource = new ICSharpCode.TextEditor.TextEditorControl();
            this.cmdExtractUrl = new Button();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new GroupBox();
            this.txtFilterValueExt = new TextBox();
            this.txtFilterValue = new TextBox();
            this.lblFilterExtName = new Label();
            this.lblFilterName = new Label();
            this.grpMultipleResults = new GroupBox();
            this.chkTakeLast = new CheckBox();
            this.numTakeTo = new NumericUpDown();
            this.lblTakeRangeTo = new Label();
            this.numTakeFrom = new NumericUpDown();
            this.lblTakeRangeFrom = new Label();
            this.radTakeRange = new RadioButton();
            this.radTakeAll = new RadioButton();
            this.cboxFilterType = new ComboBox();
            this.label4 = new Label();
            this.cmdAddToFilters = new Button();
            this.cmdTestFilterPageSource = new Button();
            this.cmdTestFilterResult = new Button();
            this.txtFilterResult = new RichTextBox();
            this.label3 = new Label();
            this.label2 = new Label();
            this.cmdDeleteFilter = new Button();
            this.cmdMoveFilterDown = new Button();
            this.cmdMoveFilterUp = new Button();
            this.cmdExecSelectedFilters = new Button();
            this.cblstFilters = new CheckedListBox();
            this.label5 = new Label();
            this.txtMappedNameId = new TextBox();
            this.cmdRefreshFilters = new Button();
            this.cmdUpdateFilter = new Button();
            this.cmdSaveFilters = new Button();
            this.lboxFiltersDeleted = new ListBox();
            
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpMultipleResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.numTakeTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.numTakeFrom)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Location = new System.Drawing.Point(0, 614);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(950, 22);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(950, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = BorderStyle.Fixed3D;
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.label9);
            this.splitContainer1.Panel1.Controls.Add(this.txtUrl);
            this.splitContainer1.Panel1.Controls.Add(this.txtPageSource);
            this.splitContainer1.Panel1.Controls.Add(this.cmdExtractUrl);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lboxFiltersDeleted);
            this.splitContainer1.Panel2.Controls.Add(this.cmdSaveFilters);
            this.splitContainer1.Panel2.Controls.Add(this.cmdRefreshFilters);
            this.splitContainer1.Panel2.Controls.Add(this.txtMappedNameId);
            this.splitContainer1.Panel2.Controls.Add(this.label5);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel2.Controls.Add(this.txtFilterResult);
            this.splitContainer1.Panel2.Controls.Add(this.label3);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Panel2.Controls.Add(this.cmdDeleteFilter);
            this.splitContainer1.Panel2.Controls.Add(this.cmdMoveFilterDown);
            this.splitContainer1.Panel2.Controls.Add(this.cmdMoveFilterUp);
            this.splitContainer1.Panel2.Controls.Add(this.cmdExecSelectedFilters);
            this.splitContainer1.Panel2.Controls.Add(this.cblstFilters);
            this.splitContainer1.Size = new System.Drawing.Size(950, 589);
            this.splitContainer1.SplitterDistance = 495;
            this.splitContainer1.TabIndex = 2;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(22, 34);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(69, 13);
            this.label9.TabIndex = 39;
            this.label9.Text = "Page Source";
            // 
            // txtUrl
            // 
            this.txtUrl.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left)
                                                   | AnchorStyles.Right)));
            this.txtUrl.Location = new System.Drawing.Point(48, 7);
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.Size = new System.Drawing.Size(410, 20);
            this.txtUrl.TabIndex = 38;
            this.txtUrl.Text =
                "http://www.samplesite.example/articles/sample-cat-id-15.html";
            // 
            // txtPageSource
            // 
            this.txtPageSource.Anchor = ((AnchorStyles) (AnchorStyles.Top
                                                         | (((AnchorStyles.Bottom | AnchorStyles.Left)
                                                             | AnchorStyles.Right))));
            this.txtPageSource.BracketMatchingStyle = BracketMatchingStyle.After;
            this.txtPageSource.IndentStyle = IndentStyle.Block;
            this.txtPageSource.Location = new System.Drawing.Point(0, 50);
            this.txtPageSource.Name = "txtPageSource";
            this.txtPageSource.ShowEOLMarkers = true;
            this.txtPageSource.ShowInvalidLines = false;
            this.txtPageSource.ShowSpaces = true;
            this.txtPageSource.ShowTabs = true;
            this.txtPageSource.ShowVRuler = true;
            this.txtPageSource.Size = new System.Drawing.Size(488, 532);
            this.txtPageSource.TabIndex = 37;
            // 
            // cmdExtractUrl
            // 
            this.cmdExtractUrl.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
            this.cmdExtractUrl.Image = ((Image) (resources.GetObject("cmdExtractUrl.Image")));
            this.cmdExtractUrl.Location = new System.Drawing.Point(464, 4);
            this.cmdExtractUrl.Name = "cmdExtractUrl";
            this.cmdExtractUrl.Size = new System.Drawing.Size(24, 24);
            this.cmdExtractUrl.TabIndex = 35;
            this.cmdExtractUrl.UseVisualStyleBackColor = true;
            this.cmdExtractUrl.Click += new System.EventHandler(this.cmdExtractXml_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(20, 13);
            this.label1.TabIndex = 34;
            this.label1.Text = "Url";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cmdUpdateFilter);
            this.groupBox1.Controls.Add(this.txtFilterValueExt);
            this.groupBox1.Controls.Add(this.txtFilterValue);
            this.groupBox1.Controls.Add(this.lblFilterExtName);
            this.groupBox1.Controls.Add(this.lblFilterName);
            this.groupBox1.Controls.Add(this.grpMultipleResults);
            this.groupBox1.Controls.Add(this.cboxFilterType);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cmdAddToFilters);
            this.groupBox1.Controls.Add(this.cmdTestFilterPageSource);
            this.groupBox1.Controls.Add(this.cmdTestFilterResult);
            this.groupBox1.Location = new System.Drawing.Point(11, 38);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(366, 245);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "New Filter";
            // 
            // txtFilterValueExt
            // 
            this.txtFilterValueExt.Location = new System.Drawing.Point(124, 75);
            this.txtFilterValueExt.Name = "txtFilterValueExt";
            this.txtFilterValueExt.Size = new System.Drawing.Size(231, 20);
            this.txtFilterValueExt.TabIndex = 18;
            // 
            // txtFilterValue
            // 
            this.txtFilterValue.Location = new System.Drawing.Point(124, 50);
            this.txtFilterValue.Name = "txtFilterValue";
            this.txtFilterValue.Size = new System.Drawing.Size(231, 20);
            this.txtFilterValue.TabIndex = 17;
            // 
            // lblFilterExtName
            // 
            this.lblFilterExtName.AutoSize = true;
            this.lblFilterExtName.Location = new System.Drawing.Point(14, 78);
            this.lblFilterExtName.Name = "lblFilterExtName";
            this.lblFilterExtName.Size = new System.Drawing.Size(53, 13);
            this.lblFilterExtName.TabIndex = 16;
            this.lblFilterExtName.Text = "Ends with";
            // 
            // lblFilterName
            // 
            this.lblFilterName.AutoSize = true;
            this.lblFilterName.Location = new System.Drawing.Point(14, 53);
            this.lblFilterName.Name = "lblFilterName";
            this.lblFilterName.Size = new System.Drawing.Size(56, 13);
            this.lblFilterName.TabIndex = 15;
            this.lblFilterName.Text = "Starts with";
            // 
            // grpMultipleResults
            // 
            this.grpMultipleResults.Controls.Add(this.chkTakeLast);
            this.grpMultipleResults.Controls.Add(this.numTakeTo);
            this.grpMultipleResults.Controls.Add(this.lblTakeRangeTo);
            this.grpMultipleResults.Controls.Add(this.numTakeFrom);
            this.grpMultipleResults.Controls.Add(this.lblTakeRangeFrom);
            this.grpMultipleResults.Controls.Add(this.radTakeRange);
            this.grpMultipleResults.Controls.Add(this.radTakeAll);
            this.grpMultipleResults.Location = new System.Drawing.Point(9, 104);
            this.grpMultipleResults.Name = "grpMultipleResults";
            this.grpMultipleResults.Size = new System.Drawing.Size(346, 74);
            this.grpMultipleResults.TabIndex = 14;
            this.grpMultipleResults.TabStop = false;
            this.grpMultipleResults.Text = "Multiple Results";
            // 
            // chkTakeLast
            // 
            this.chkTakeLast.AutoSize = true;
            this.chkTakeLast.Checked = true;
            this.chkTakeLast.CheckState = CheckState.Checked;
            this.chkTakeLast.Location = new System.Drawing.Point(289, 48);
            this.chkTakeLast.Name = "chkTakeLast";
            this.chkTakeLast.Size = new System.Drawing.Size(46, 17);
            this.chkTakeLast.TabIndex = 8;
            this.chkTakeLast.Text = "Last";
            this.chkTakeLast.UseVisualStyleBackColor = true;
            // 
            // numTakeTo
            // 
            this.numTakeTo.Location = new System.Drawing.Point(229, 45);
            this.numTakeTo.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numTakeTo.Name = "numTakeTo";
            this.numTakeTo.Size = new System.Drawing.Size(43, 20);
            this.numTakeTo.TabIndex = 7;
            this.numTakeTo.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblTakeRangeTo
            // 
            this.lblTakeRangeTo.AutoSize = true;
            this.lblTakeRangeTo.Location = new System.Drawing.Point(193, 47);
            this.lblTakeRangeTo.Name = "lblTakeRangeTo";
            this.lblTakeRangeTo.Size = new System.Drawing.Size(20, 13);
            this.lblTakeRangeTo.TabIndex = 6;
            this.lblTakeRangeTo.Text = "To";
            // 
            // numTakeFrom
            // 
            this.numTakeFrom.Location = new System.Drawing.Point(229, 21);
            this.numTakeFrom.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numTakeFrom.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numTakeFrom.Name = "numTakeFrom";
            this.numTakeFrom.Size = new System.Drawing.Size(43, 20);
            this.numTakeFrom.TabIndex = 5;
            this.numTakeFrom.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblTakeRangeFrom
            // 
            this.lblTakeRangeFrom.AutoSize = true;
            this.lblTakeRangeFrom.Location = new System.Drawing.Point(193, 23);
            this.lblTakeRangeFrom.Name = "lblTakeRangeFrom";
            this.lblTakeRangeFrom.Size = new System.Drawing.Size(30, 13);
            this.lblTakeRangeFrom.TabIndex = 4;
            this.lblTakeRangeFrom.Text = "From";
            // 
            // radTakeRange
            // 
            this.radTakeRange.AutoSize = true;
            this.radTakeRange.Location = new System.Drawing.Point(100, 21);
            this.radTakeRange.Name = "radTakeRange";
            this.radTakeRange.Size = new System.Drawing.Size(85, 17);
            this.radTakeRange.TabIndex = 1;
            this.radTakeRange.Text = "Take Range";
            this.radTakeRange.UseVisualStyleBackColor = true;
            // 
            // radTakeAll
            // 
            this.radTakeAll.AutoSize = true;
            this.radTakeAll.Checked = true;
            this.radTakeAll.Location = new System.Drawing.Point(21, 21);
            this.radTakeAll.Name = "radTakeAll";
            this.radTakeAll.Size = new System.Drawing.Size(64, 17);
            this.radTakeAll.TabIndex = 0;
            this.radTakeAll.TabStop = true;
            this.radTakeAll.Text = "Take All";
            this.radTakeAll.UseVisualStyleBackColor = true;
            // 
            // cboxFilterType
            // 
            this.cboxFilterType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboxFilterType.FormattingEnabled = true;
            this.cboxFilterType.Items.AddRange(new object[] {
            "Simple",
            "Replace Html Tags",
            "XPath Expression",
            "Regular Expression"});
            this.cboxFilterType.Location = new System.Drawing.Point(124, 23);
            this.cboxFilterType.Name = "cboxFilterType";
            this.cboxFilterType.Size = new System.Drawing.Size(231, 21);
            this.cboxFilterType.TabIndex = 12;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(14, 26);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Filter Type";
            // 
            // cmdAddToFilters
            // 
            this.cmdAddToFilters.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cmdAddToFilters.Image = ((Image) (resources.GetObject("cmdAddToFilters.Image")));
            this.cmdAddToFilters.ImageAlign = ContentAlignment.MiddleLeft;
            this.cmdAddToFilters.Location = new System.Drawing.Point(211, 186);
            this.cmdAddToFilters.Name = "cmdAddToFilters";
            this.cmdAddToFilters.Size = new System.Drawing.Size(144, 24);
            this.cmdAddToFilters.TabIndex = 10;
            this.cmdAddToFilters.Text = "Add New Filter";
            this.cmdAddToFilters.UseVisualStyleBackColor = true;
            // 
            // cmdTestFilterPageSource
            // 
            this.cmdTestFilterPageSource.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cmdTestFilterPageSource.Image = ((Image) (resources.GetObject("cmdTestFilterPageSource.Image")));
            this.cmdTestFilterPageSource.ImageAlign = ContentAlignment.MiddleLeft;
            this.cmdTestFilterPageSource.Location = new System.Drawing.Point(9, 213);
            this.cmdTestFilterPageSource.Name = "cmdTestFilterPageSource";
            this.cmdTestFilterPageSource.Size = new System.Drawing.Size(140, 24);
            this.cmdTestFilterPageSource.TabIndex = 6;
            this.cmdTestFilterPageSource.Text = "Filter Page Source";
            this.cmdTestFilterPageSource.UseVisualStyleBackColor = true;
            // 
            // cmdTestFilterResult
            // 
            this.cmdTestFilterResult.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cmdTestFilterResult.Image = ((Image) (resources.GetObject("cmdTestFilterResult.Image")));
            this.cmdTestFilterResult.ImageAlign = ContentAlignment.MiddleLeft;
            this.cmdTestFilterResult.Location = new System.Drawing.Point(9, 186);
            this.cmdTestFilterResult.Name = "cmdTestFilterResult";
            this.cmdTestFilterResult.Size = new System.Drawing.Size(140, 24);
            this.cmdTestFilterResult.TabIndex = 7;
            this.cmdTestFilterResult.Text = "Filter Result";
            this.cmdTestFilterResult.UseVisualStyleBackColor = true;
            // 
            // txtFilterResult
            // 
            this.txtFilterResult.Location = new System.Drawing.Point(12, 436);
            this.txtFilterResult.Name = "txtFilterResult";
            this.txtFilterResult.Size = new System.Drawing.Size(421, 132);
            this.txtFilterResult.TabIndex = 9;
            this.txtFilterResult.Text = "";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 420);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Result";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 290);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Filters";
            // 
            // cmdDeleteFilter
            // 
            this.cmdDeleteFilter.Image = ((Image) (resources.GetObject("cmdDeleteFilter.Image")));
            this.cmdDeleteFilter.Location = new System.Drawing.Point(409, 393);
            this.cmdDeleteFilter.Name = "cmdDeleteFilter";
            this.cmdDeleteFilter.Size = new System.Drawing.Size(24, 24);
            this.cmdDeleteFilter.TabIndex = 4;
            this.cmdDeleteFilter.UseVisualStyleBackColor = true;
            // 
            // cmdMoveFilterDown
            // 
            this.cmdMoveFilterDown.Image = ((Image) (resources.GetObject("cmdMoveFilterDown.Image")));
            this.cmdMoveFilterDown.Location = new System.Drawing.Point(409, 361);
            this.cmdMoveFilterDown.Name = "cmdMoveFilterDown";
            this.cmdMoveFilterDown.Size = new System.Drawing.Size(24, 24);
            this.cmdMoveFilterDown.TabIndex = 3;
            this.cmdMoveFilterDown.UseVisualStyleBackColor = true;
            // 
            // cmdMoveFilterUp
            // 
            this.cmdMoveFilterUp.Image = ((Image) (resources.GetObject("cmdMoveFilterUp.Image")));
            this.cmdMoveFilterUp.Location = new System.Drawing.Point(409, 338);
            this.cmdMoveFilterUp.Name = "cmdMoveFilterUp";
            this.cmdMoveFilterUp.Size = new System.Drawing.Size(24, 24);
            this.cmdMoveFilterUp.TabIndex = 2;
            this.cmdMoveFilterUp.UseVisualStyleBackColor = true;
            // 
            // cmdExecSelectedFilters
            // 
            this.cmdExecSelectedFilters.Image = ((Image) (resources.GetObject("cmdExecSelectedFilters.Image")));
            this.cmdExecSelectedFilters.Location = new System.Drawing.Point(409, 308);
            this.cmdExecSelectedFilters.Name = "cmdExecSelectedFilters";
            this.cmdExecSelectedFilters.Size = new System.Drawing.Size(24, 24);
            this.cmdExecSelectedFilters.TabIndex = 1;
            this.cmdExecSelectedFilters.UseVisualStyleBackColor = true;
            // 
            // cblstFilters
            // 
            this.cblstFilters.FormattingEnabled = true;
            this.cblstFilters.Location = new System.Drawing.Point(12, 308);
            this.cblstFilters.Name = "cblstFilters";
            this.cblstFilters.Size = new System.Drawing.Size(391, 109);
            this.cblstFilters.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(17, 15);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(86, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "MappedName Id";
            // 
            // txtMappedNameId
            // 
            this.txtMappedNameId.Location = new System.Drawing.Point(109, 10);
            this.txtMappedNameId.Name = "txtMappedNameId";
            this.txtMappedNameId.Size = new System.Drawing.Size(107, 20);
            this.txtMappedNameId.TabIndex = 13;
            this.txtMappedNameId.Text = "11";
            // 
            // cmdRefreshFilters
            // 
            this.cmdRefreshFilters.Image = ((Image) (resources.GetObject("cmdRefreshFilters.Image")));
            this.cmdRefreshFilters.Location = new System.Drawing.Point(222, 7);
            this.cmdRefreshFilters.Name = "cmdRefreshFilters";
            this.cmdRefreshFilters.Size = new System.Drawing.Size(24, 24);
            this.cmdRefreshFilters.TabIndex = 14;
            this.cmdRefreshFilters.UseVisualStyleBackColor = true;
            this.cmdRefreshFilters.Click += new System.EventHandler(this.cmdRefreshFilters_Click);
            // 
            // cmdUpdateFilter
            // 
            this.cmdUpdateFilter.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cmdUpdateFilter.Image = ((Image) (resources.GetObject("cmdUpdateFilter.Image")));
            this.cmdUpdateFilter.ImageAlign = ContentAlignment.MiddleLeft;
            this.cmdUpdateFilter.Location = new System.Drawing.Point(211, 213);
            this.cmdUpdateFilter.Name = "cmdUpdateFilter";
            this.cmdUpdateFilter.Size = new System.Drawing.Size(144, 24);
            this.cmdUpdateFilter.TabIndex = 19;
            this.cmdUpdateFilter.Text = "   Update Selected Filter";
            this.cmdUpdateFilter.UseVisualStyleBackColor = true;
            // 
            // cmdSaveFilters
            // 
            this.cmdSaveFilters.Image = ((Image) (resources.GetObject("cmdSaveFilters.Image")));
            this.cmdSaveFilters.Location = new System.Drawing.Point(249, 8);
            this.cmdSaveFilters.Name = "cmdSaveFilters";
            this.cmdSaveFilters.Size = new System.Drawing.Size(24, 24);
            this.cmdSaveFilters.TabIndex = 15;
            this.cmdSaveFilters.UseVisualStyleBackColor = true;
            this.cmdSaveFilters.Click += new System.EventHandler(this.cmdSaveFilters_Click);
            // 
            // lboxFiltersDeleted
            // 
            this.lboxFiltersDeleted.FormattingEnabled = true;
            this.lboxFiltersDeleted.Location = new System.Drawing.Point(150, 293);
            this.lboxFiltersDeleted.Name = "lboxFiltersDeleted";
            this.lboxFiltersDeleted.Size = new System.Drawing.Size(252, 69);
            this.lboxFiltersDeleted.TabIndex = 16;
            this.lboxFiltersDeleted.Visible = false;
            // 
            // frmExtendedFilter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(950, 636);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "frmExtendedFilter";
            this.Text = "frmExtendedFilter";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpMultipleResults.ResumeLayout(false);
            this.grpMultipleResults.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.numTakeTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.numTakeFrom)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
