/*
 * Shows an afl label on a panel, lets the user edit it, and supplies pieces for drawing it on a
 * printer graphics. The constructor puts the signal word controls into pHeader and the choosers
 * into the side column. addLabelControls then moves the remaining control fields onto pAfl, named
 * after their fields, and setLanguageText finds controls by those names to fill in langtext texts.
 * showLabel and getLabel copy between an afl and the controls; the filling flag lets showLabel set
 * PPE checks that the user may change only while editing. The danger level drives the header
 * colour, signal word and symbol through showDanger.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WinLabel = System.Windows.Forms.Label;

namespace oblavia
{
    /// <summary>
    /// Arc-flash label form: the label at half size in pAfl, its signal word header in pHeader.
    /// </summary>
    public abstract class frmAfl : frmBase<afl, mcAfl>
    {
        /// <summary>
        /// Each field's name becomes its control's Name in addLabelControls, and langtext rows
        /// reach the controls by that name.
        /// </summary>
        protected internal Panel pAfl = new Panel { BackColor = Color.White }, pHeader = new Panel();
        protected internal WinLabel lblDanger = new WinLabel(), lblWorkingDistance = new WinLabel(),
            lblLimAppBoundary = new WinLabel(), lblFlashHazCat = new WinLabel(), lblVacShock = new WinLabel(),
            lblIncidentEnergy = new WinLabel(), lblFlashProtection = new WinLabel(), lblFlashProtBoundary = new WinLabel(),
            lblShockProtection = new WinLabel(), lblHeading = new WinLabel(), lblResAppBoundary = new WinLabel(),
            lblPPEChecks = new WinLabel(), lblEquipmentID = new WinLabel(), lblIncidentEnergyUnit = new WinLabel(),
            lblDateOfAssessment = new WinLabel(), lblPPECategory = new WinLabel(), lsTop = new WinLabel(),
            lsMiddle = new WinLabel(), lsBottom = new WinLabel(), lblTop = new WinLabel(), lblRight = new WinLabel(),
            lblBottom = new WinLabel(), lblLeft = new WinLabel();
        protected internal TextBox txtBoundary = new TextBox(), txtVac = new TextBox(), txtCategory = new TextBox(),
            txtRating = new TextBox(), txtRestricted = new TextBox(), txtLimited = new TextBox(),
            txtEquipmentid = new TextBox(), txtCondition = new TextBox(), txtWorkingDistance = new TextBox();
        protected internal ComboBox cmbVacShock = new ComboBox(), cmbPPECategory = new ComboBox(),
            cboProject = new ComboBox(), cboLanguage = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        protected internal PictureBox pbSymbol = new PictureBox { SizeMode = PictureBoxSizeMode.Zoom };
        protected internal DateTimePicker dtpDate = new DateTimePicker { Format = DateTimePickerFormat.Short };
        protected internal ListView listViewPPE = new ListView { CheckBoxes = true, View = View.List, BorderStyle = BorderStyle.None };
        protected internal NumericUpDown nudDangerLevel = new NumericUpDown { Minimum = 1, Maximum = 3 };
        protected internal ToolStripMenuItem gridToolStripMenuItem = new ToolStripMenuItem("&Grid lines") { CheckOnClick = true },
            borderToolStripMenuItem = new ToolStripMenuItem("&Borders") { CheckOnClick = true };
        protected bool m_IsPreview;
        /// <summary>
        /// langtext texts of the chosen language by name; showDanger looks up danger1 to danger3
        /// here.
        /// </summary>
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();
        /// <summary>
        /// lblDanger's first font size, 0 until scaleDanger first runs; each scaling starts from
        /// it, so a short word can grow back after a long one shrank the font.
        /// </summary>
        private float dangerFontSize;
        /// <summary>
        /// True while showLabel sets the controls, so the ItemCheck handler lets PPE checks change
        /// outside editing.
        /// </summary>
        private bool filling;

        protected frmAfl()
        {
            // Once they have a parent here, addLabelControls leaves these two in the header
            // instead of moving them to pAfl.
            pHeader.Controls.AddRange(new Control[] { lblDanger, pbSymbol });
            side.Controls.AddRange(new Control[] { new WinLabel { Text = "Danger level:" }, nudDangerLevel,
                new WinLabel { Text = "Language:" }, cboLanguage, new WinLabel { Text = "Project:" }, cboProject });
            // Two moves to index 0 put the project chooser first: after the first move cboProject
            // leads, then the "Project:" label goes in front of it, so both come before the label
            // list in the top-down column.
            side.Controls.SetChildIndex(side.Controls[side.Controls.Count - 1], 0);
            side.Controls.SetChildIndex(side.Controls[side.Controls.Count - 1], 0);
            addLabelControls();
            // addLabelControls has just turned AutoSize on for each WinLabel; these labels are set
            // back to fixed sizes.
            lblHeading.AutoSize = false;
            foreach (WinLabel l in new[] { lsTop, lsMiddle, lsBottom, lblTop, lblRight, lblBottom, lblLeft })
            {
                l.AutoSize = false;
                // Black fixed-size labels serve as lines and borders; drawControls prints any
                // black-backed control as a filled rectangle.
                l.BackColor = Color.Black;
            }
            cmbPPECategory.Items.AddRange(new object[] { "0", "1", "2", "3", "4" });
            viewMenu.DropDownItems.AddRange(new ToolStripItem[] { gridToolStripMenuItem, borderToolStripMenuItem });
            // Changing the project refills the label list with that project's labels.
            cboProject.SelectedIndexChanged += delegate { lstLabels.DataSource = labelList(); };
            cboLanguage.SelectedIndexChanged += delegate
            {
                // The choice is stored through mc.Language before the texts are reloaded.
                mc.Language = cboLanguage.Text;
                setLanguageText();
            };
            nudDangerLevel.ValueChanged += delegate { showDanger(); };
            // Outside showLabel and editing, the new check state is reset to the current one, so a
            // click leaves the PPE list unchanged in view mode.
            listViewPPE.ItemCheck += (s, e) => { if (!filling && !editing) e.NewValue = e.CurrentValue; };
        }

        protected override Control labelPanel
        {
            get { return pAfl; }
        }

        protected void addPPECheckBoxes()
        {
            listViewPPE.Items.Clear();
            // The item shows the name and keeps the id as text in Tag; showLabel and getLabel
            // match stored PPE against these ids.
            foreach (DataRow r in mc.query("SELECT id, name FROM ppe ORDER BY id").Rows)
                listViewPPE.Items.Add(new ListViewItem(r[1].ToString()) { Tag = r[0].ToString() });
        }

        protected void setProjectNames(string[] projects)
        {
            cboProject.Items.Clear();
            cboProject.Items.AddRange(projects);
            // Selecting index 0 raises SelectedIndexChanged, which reloads the label list for that
            // project; with no projects nothing is selected.
            if (projects.Length > 0) cboProject.SelectedIndex = 0;
        }

        protected void setLanguages(string[] languages)
        {
            // Read before the items are cleared, since a change of selection raises the handler
            // that writes cboLanguage.Text into mc.Language.
            string language = mc.DefaultLanguage;
            cboLanguage.Items.Clear();
            cboLanguage.Items.AddRange(languages);
            // Setting the item raises the handler, which stores the language and loads its texts;
            // a language not in the list leaves nothing selected.
            cboLanguage.SelectedItem = language;
        }

        /// <summary>
        /// Sets the label's texts, and the choices of its combo boxes, from the chosen language.
        /// </summary>
        protected virtual void setLanguageText()
        {
            // Clearing keeps texts and VacShock choices from piling up when the language changes.
            texts.Clear();
            cmbVacShock.Items.Clear();
            foreach (DataRow r in mc.query("SELECT name, text FROM langtext WHERE language = @p0", cboLanguage.Text).Rows)
            {
                string name = r[0].ToString(), text = r[1].ToString();
                texts[name] = text;
                // Find also searches nested panels; a row naming a label sets its text, while each
                // row naming a combo box adds one choice to it.
                Control c = pAfl.Controls.Find(name, true).FirstOrDefault();
                if (c is ComboBox) ((ComboBox)c).Items.Add(text);
                else if (c != null) c.Text = text;
            }
            // The signal word comes from the new texts, so the header is redone after them.
            showDanger();
        }

        private void showDanger()
        {
            int level = (int)nudDangerLevel.Value;
            string word;
            // Level 2, for example, looks up danger2; a level with no text shows an empty word.
            lblDanger.Text = texts.TryGetValue("danger" + level, out word) ? word : "";
            lblDanger.ForeColor = level == 1 ? Color.White : Color.Black;
            pHeader.BackColor = headerColor(level);
            // Level 3 hides the symbol.
            pbSymbol.Visible = level != 3;
            scaleDanger();
        }

        private static Color headerColor(int level)
        {
            // 1 gives red, 2 orange, any other level white; DrawSignalWordAndSymbol prints with
            // the same mapping.
            return level == 1 ? Color.Red : level == 2 ? Color.Orange : Color.White;
        }

        /// <summary>
        /// Makes the signal word's font as large as the designer's, or smaller to fit lblDanger.
        /// </summary>
        protected void scaleDanger()
        {
            if (dangerFontSize == 0) dangerFontSize = lblDanger.Font.Size;
            float size = dangerFontSize;
            Size text;
            // Steps down one point at a time until the text fits lblDanger's width and height or
            // the size reaches 8, e.g. from 36 it tries 35, 34 and so on; at 8 it stops even if
            // the text still overflows.
            while (size > 8 && ((text = TextRenderer.MeasureText(lblDanger.Text, new Font(lblDanger.Font.FontFamily, size, lblDanger.Font.Style))).Width > lblDanger.Width
                || text.Height > lblDanger.Height))
                size--;
            lblDanger.Font = new Font(lblDanger.Font.FontFamily, size, lblDanger.Font.Style);
        }

        public override void setFonts(string font)
        {
            base.setFonts(font);
            // A new font family changes text widths, so the signal word is fitted again.
            scaleDanger();
        }

        protected override DataTable labelList()
        {
            // EquipmentId is aliased as name to match lstLabels' DisplayMember, and only labels of
            // the chosen project are listed.
            return mc.query("SELECT Id, EquipmentId AS name FROM afl WHERE Project = @p0 ORDER BY 2", cboProject.Text);
        }

        protected override void reloadLists()
        {
            // The project is restored before base.reloadLists so labelList reads it; if it no
            // longer exists, the first project chosen by setProjectNames stays.
            string project = cboProject.Text;
            setProjectNames(mc.Projects);
            if (cboProject.Items.Contains(project)) cboProject.Text = project;
            base.reloadLists();
        }

        protected override void reloadTables()
        {
            // PPE items and languages come from the database, so they are read again first;
            // setLanguages also reloads the texts through its selection handler.
            addPPECheckBoxes();
            setLanguages(mc.Languages);
            base.reloadTables();
        }

        protected override void showEditors(bool edit)
        {
            // In view mode lblVacShock shows voltage and shock text together and lblPPECategory
            // the category; while editing txtVac, cmbVacShock and cmbPPECategory replace them.
            swap(edit, lblVacShock, txtVac, lblVacShock, cmbVacShock, lblPPECategory, cmbPPECategory);
            // The date and level have no view-only twin, so they are just disabled outside
            // editing.
            dtpDate.Enabled = nudDangerLevel.Enabled = edit;
        }

        public override void showLabel(afl l)
        {
            filling = true;
            // Setting the level raises ValueChanged, which redoes the header; a stored level
            // outside 1 to 3 makes NumericUpDown throw.
            nudDangerLevel.Value = l.DangerLevel;
            txtEquipmentid.Text = l.EquipmentId;
            txtCategory.Text = l.Category;
            txtRating.Text = l.Rating;
            txtWorkingDistance.Text = l.WorkingDistance;
            txtBoundary.Text = l.Boundary;
            txtVac.Text = l.Vac;
            cmbVacShock.Text = l.VacShock;
            // E.g. Vac "480" and VacShock "V" show as "480 V".
            lblVacShock.Text = l.Vac + " " + l.VacShock;
            txtCondition.Text = l.Condition;
            txtLimited.Text = l.Limited;
            txtRestricted.Text = l.Restricted;
            cmbPPECategory.Text = lblPPECategory.Text = l.PPECategory;
            // PPE holds comma-separated ids, e.g. "1,4" checks the items whose Tag is 1 or 4.
            foreach (ListViewItem i in listViewPPE.Items) i.Checked = l.PPE.Split(',').Contains((string)i.Tag);
            dtpDate.Value = l.Assessed;
            filling = false;
        }

        public override afl getLabel()
        {
            // Id and size come from currentLabel, so saving replaces the shown label's row, or
            // inserts one when its Id is 0.
            return new afl(currentLabel.Width, currentLabel.Height, currentLabel.Landscape)
            {
                Id = currentLabel.Id,
                Project = cboProject.Text,
                DangerLevel = (int)nudDangerLevel.Value,
                EquipmentId = txtEquipmentid.Text,
                Category = txtCategory.Text,
                Rating = txtRating.Text,
                WorkingDistance = txtWorkingDistance.Text,
                Boundary = txtBoundary.Text,
                Vac = txtVac.Text,
                VacShock = cmbVacShock.Text,
                Condition = txtCondition.Text,
                Limited = txtLimited.Text,
                Restricted = txtRestricted.Text,
                PPECategory = cmbPPECategory.Text,
                PPE = string.Join(",", listViewPPE.CheckedItems.Cast<ListViewItem>().Select(i => i.Tag)),
                Assessed = dtpDate.Value.Date
            };
        }

        public abstract void DrawLabel(afl label, Graphics g);

        /// <summary>
        /// Draws the panel's shown content below the header: texts, checked PPE items, grid lines
        /// and borders.
        /// </summary>
        protected void DrawCommonLabel(afl label, Graphics g)
        {
            // pHeader and lblHeading are left out here; DrawSignalWordAndSymbol draws the header.
            drawControls(g, pAfl, pHeader, lblHeading);
        }

        /// <summary>
        /// Draws the header in the label's danger colour with its symbol, and the signal word in a
        /// box of the given width from lblDanger's left.
        /// </summary>
        protected void DrawSignalWordAndSymbol(Graphics g, int width, afl label)
        {
            // The colour follows label.DangerLevel, while the symbol image and signal word text
            // come from the form's controls.
            g.FillRectangle(new SolidBrush(headerColor(label.DangerLevel)), pHeader.Bounds);
            g.DrawImage(pbSymbol.Image, pbSymbol.Bounds);
            // DrawText applies the graphics' translate factor where one is set; the text is
            // centred in the given width, which may differ from lblDanger's own.
            g.DrawText(lblDanger.Text, lblDanger.Font, new SolidBrush(lblDanger.ForeColor),
                new RectangleF(lblDanger.Left, lblDanger.Top, width, lblDanger.Height),
                new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
        }
    }
}
