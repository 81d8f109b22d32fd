/*
 * Shows and edits one nfpa label in a form derived from frmBase. showLabel copies a stored record
 * into both the read-only labels and their editors, and getLabel builds a new record from the
 * editors, so a record that is shown and then read back keeps its values. Symbol pictures come
 * from a '|'-joined path list, which the Images button, showLabel and getLabel pass along in the
 * images field. Subclasses supply the background, the switch between symbols and comments, and
 * magnification. SetupPrintDocument redraws the on-screen panel1 at label size for printing.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WinLabel = System.Windows.Forms.Label;

namespace oblavia
{
    /// <summary>
    /// NFPA label form: the label at magnification in panel1, the symbol images in pnlSymbols.
    /// </summary>
    public abstract class frmNfpa : frmBase<nfpa, mcNfpa>
    {
        protected internal Panel panel1 = new Panel { BackColor = Color.White, BackgroundImageLayout = ImageLayout.Stretch },
            pnlSymbols = new Panel();
        protected internal WinLabel lblSpecific = new WinLabel(), lblReactivity = new WinLabel(), lblFire = new WinLabel(),
            lblHealth = new WinLabel(), lblMSDS = new WinLabel { Text = "See the MSDS for more information" },
            lblOrganHazards = new WinLabel { Font = new Font("Arial", 9.75F) }, lblHealthHazards = new WinLabel { Font = new Font("Arial", 9.75F) }, lblOH = new WinLabel { Text = "Organ Hazards:" },
            lblHH = new WinLabel { Text = "Health Hazards:" }, lblSignalWord = new WinLabel(), lblCAS = new WinLabel { Text = "CAS #" },
            lblName = new WinLabel(), lblPPE = new WinLabel(), lblStorage = new WinLabel(), lblComments = new WinLabel { Text = "Comments:" };
        protected internal Button btnEditOrganHazards = new Button { Text = "Edit", Size = new Size(40, 22), Font = new Font("Arial", 8.25F) },
            btnEditHealthHazards = new Button { Text = "Edit", Size = new Size(40, 22), Font = new Font("Arial", 8.25F) },
            btnEditImages = new Button { Text = "Images..." };
        protected internal PictureBox imgSpecificRating = new PictureBox(), sym1 = new PictureBox(), sym2 = new PictureBox(),
            sym3 = new PictureBox(), sym4 = new PictureBox(), sym5 = new PictureBox(), sym6 = new PictureBox(),
            sym7 = new PictureBox(), sym8 = new PictureBox();
        protected internal TextBox txtCAS = new TextBox(), txtName = new TextBox(), txtComments = new TextBox { Multiline = true },
            txtPPE = new TextBox(), txtStorage = new TextBox();
        protected internal ComboBox cboSignalWord = new ComboBox();
        protected internal NumericUpDown nudHealth = new NumericUpDown { Maximum = 4 }, nudReactivity = new NumericUpDown { Maximum = 4 },
            nudFire = new NumericUpDown { Maximum = 4 };
        protected internal CheckedListBox clbSpecific = new CheckedListBox { CheckOnClick = true };
        protected internal ToolStripMenuItem symbolsMenuItem = new ToolStripMenuItem("&Symbols, else comments") { Checked = true };
        /// <summary>
        /// Screen scale of panel1 relative to the printed label. Printing divides by it, so it must
        /// not be zero.
        /// </summary>
        protected float magnification;
        /// <summary>
        /// The Symbols menu item reads this to decide which way to switch. Nothing in this class
        /// assigns it.
        /// </summary>
        protected bool showComments;
        /// <summary>
        /// Image paths of the label being shown, joined with '|'. They are kept as given even where
        /// a file is missing, and getLabel saves them back as Images.
        /// </summary>
        private string images = "";

        protected frmNfpa()
        {
            // The order of this list decides which path goes to which picture, because showImages
            // fills Controls[i] from the i-th path.
            pnlSymbols.Controls.AddRange(new Control[] { sym1, sym2, sym3, sym4, sym5, sym6, sym7, sym8 });
            side.Controls.Add(btnEditImages);
            addLabelControls();
            // With AutoSize off, these three labels keep the size given to them and wrap long text
            // inside it instead of growing.
            foreach (WinLabel l in new[] { lblName, lblHealthHazards, lblOrganHazards }) l.AutoSize = false;
            viewMenu.DropDownItems.Add(symbolsMenuItem);
            symbolsMenuItem.Click += delegate
            {
                // Switches to whichever view is not current. The check mark is set after the call,
                // from showComments as it then stands, so it reflects the state the subclass left.
                if (showComments) showSymbols();
                else hideSymbols();
                symbolsMenuItem.Checked = !showComments;
            };
            btnEditHealthHazards.Click += delegate { editText(lblHealthHazards); };
            btnEditOrganHazards.Click += delegate { editText(lblOrganHazards); };
            btnEditImages.Click += delegate
            {
                OpenFileDialog dialog = new OpenFileDialog { Multiselect = true, Filter = "Images|*.png;*.jpg;*.gif;*.bmp" };
                // At most eight files are taken, one per symbol picture. They are joined with '|',
                // the form that showImages splits and getLabel stores.
                if (dialog.ShowDialog() == DialogResult.OK) showImages(string.Join("|", dialog.FileNames.Take(8)));
            };
        }

        /// <summary>
        /// Drawn behind the printed label and stretched to the module's die size.
        /// </summary>
        public abstract SvgImage BackgroundSvg { get; }

        /// <summary>
        /// panel1 is the control that the base form treats as the label.
        /// </summary>
        protected override Control labelPanel
        {
            get { return panel1; }
        }

        protected abstract void showSymbols();

        protected abstract void hideSymbols();

        /// <summary>
        /// Moves the label below the menu, the side column with btnEditImages right of it, and
        /// sizes the form to hold both.
        /// </summary>
        protected void arrangeControls()
        {
            // These steps must run in this order. The side column is placed from panel1's right
            // edge, and the client size is then set from both, with small margins.
            panel1.Top = menu.Bottom;
            side.Location = new Point(panel1.Right + 6, panel1.Top);
            ClientSize = new Size(side.Right + 4, panel1.Bottom + 4);
        }

        /// <summary>
        /// Shows the symbol pictures whole, and offers their editing where the module has images.
        /// </summary>
        public void enablePics()
        {
            // Zoom shows each image whole, scaled to fit its box with its proportions kept.
            foreach (PictureBox p in pnlSymbols.Controls) p.SizeMode = PictureBoxSizeMode.Zoom;
            btnEditImages.Enabled = mc.HasImages;
        }

        private void editText(WinLabel label)
        {
            TextBox text = new TextBox { Multiline = true, AcceptsReturn = true, Size = new Size(320, 100), Text = label.Text };
            // The prompt takes its title from the matching caption. Only a confirmed prompt copies
            // the text back, so cancelling leaves the label unchanged.
            if (prompt(label == lblHealthHazards ? lblHH.Text : lblOH.Text, text)) label.Text = text.Text;
        }

        private void showImages(string files)
        {
            images = files;
            // Empty segments are dropped, so a doubled or trailing '|' does not shift later paths.
            // For example, 'a.png||b.png' gives sym1 a.png and sym2 b.png.
            string[] paths = files.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            // Every picture is reset. With two paths, sym1 and sym2 get images and sym3 to sym8
            // are cleared. A path whose file is missing leaves its picture empty.
            for (int i = 0; i < pnlSymbols.Controls.Count; i++)
                ((PictureBox)pnlSymbols.Controls[i]).Image = i < paths.Length && File.Exists(paths[i]) ? Image.FromFile(paths[i]) : null;
        }

        protected override DataTable labelList()
        {
            // Name is aliased to lower-case name, the column that callers read from each
            // DataRowView. ORDER BY 2 sorts by that column.
            return mc.query("SELECT Id, Name AS name FROM nfpa ORDER BY 2");
        }

        protected override void reloadTables()
        {
            // The module's lookup tables are refreshed before the base reload runs.
            mc.loadTables();
            base.reloadTables();
        }

        protected override void showEditors(bool edit)
        {
            swap(edit, lblName, txtName, lblHealth, nudHealth, lblFire, nudFire, lblReactivity, nudReactivity,
                lblSpecific, clbSpecific, imgSpecificRating, clbSpecific);
            // These three controls are shown only while editing.
            cboSignalWord.Visible = btnEditHealthHazards.Visible = btnEditOrganHazards.Visible = edit;
            // Puts the Organ Hazards button above any sibling control it overlaps.
            btnEditOrganHazards.BringToFront();
            // The Images button is hidden whichever mode is chosen here.
            btnEditImages.Visible = false;
        }

        public override void showLabel(nfpa l)
        {
            // Each value goes into both its read-only label and its editor, so switching modes
            // shows the same record.
            lblName.Text = txtName.Text = l.Name;
            lblSignalWord.Text = cboSignalWord.Text = l.SignalWord;
            txtCAS.Text = l.CAS;
            lblHealth.Text = l.Health.ToString();
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside 0 to 4, so stored
            // ratings must lie in that range.
            nudHealth.Value = l.Health;
            lblFire.Text = l.Fire.ToString();
            nudFire.Value = l.Fire;
            lblReactivity.Text = l.Reactivity.ToString();
            nudReactivity.Value = l.Reactivity;
            lblSpecific.Text = l.Specific;
            // An item is checked when it is one of the space-separated codes in Specific. For
            // example, 'OX W' checks items OX and W. The match is exact and case-sensitive.
            for (int i = 0; i < clbSpecific.Items.Count; i++)
                clbSpecific.SetItemChecked(i, l.Specific.Split(' ').Contains((string)clbSpecific.Items[i]));
            lblHealthHazards.Text = l.HealthHazards;
            lblOrganHazards.Text = l.OrganHazards;
            txtComments.Text = l.Comments;
            // Also sets images, so a getLabel that follows saves the same path list.
            showImages(l.Images);
        }

        public override nfpa getLabel()
        {
            // Size, orientation and Id come from currentLabel, so an edit keeps the record's
            // identity and dimensions. Specific is rebuilt as the checked items joined by spaces,
            // the form that showLabel splits. The hazard texts come from their labels, which the
            // Edit buttons set. Images is the path list last loaded, not what the pictures show.
            return new nfpa(currentLabel.Width, currentLabel.Height, currentLabel.Landscape)
            {
                Id = currentLabel.Id,
                Name = txtName.Text,
                SignalWord = cboSignalWord.Text,
                CAS = txtCAS.Text,
                Health = (int)nudHealth.Value,
                Fire = (int)nudFire.Value,
                Reactivity = (int)nudReactivity.Value,
                Specific = string.Join(" ", clbSpecific.CheckedItems.Cast<string>()),
                HealthHazards = lblHealthHazards.Text,
                OrganHazards = lblOrganHazards.Text,
                Comments = txtComments.Text,
                Images = images
            };
        }

        /// <summary>
        /// The label at full size on a page of the label's size: the background to the die size,
        /// the panel's shown content scaled up from magnification, moved by the offsets.
        /// </summary>
        protected internal override void SetupPrintDocument(string printerName, nfpa lbl)
        {
            // The base setup runs first. The page settings below then replace its orientation and
            // paper.
            base.SetupPrintDocument(printerName, lbl);
            pDoc.DefaultPageSettings.Landscape = false;
            // PaperSize is in hundredths of an inch and is named after the module. With Landscape
            // off, the width and height alone set the orientation, for example 1200 by 900 for a
            // wide label.
            pDoc.DefaultPageSettings.PaperSize = new PaperSize(mc.ModuleName, lbl.Width, lbl.Height);
            pDoc.PrintPage += delegate (object sender, PrintPageEventArgs e)
            {
                // Applied only on Mono, and only when really printing, not in preview.
                if (MonoSupport.IsRunningOnMono && !((PrintDocument)sender).PrintController.IsPreview) e.Graphics.SetTranslateFactor(0.72f);
                // Translating before scaling keeps the offsets in page units, because the scale
                // set below does not apply to them.
                e.Graphics.TranslateTransform(mc.XOffset, mc.YOffset);
                // The background is drawn before scaling, so it fills the die size at full size.
                e.Graphics.DrawImage(BackgroundSvg, new Rectangle(Point.Empty, mc.DieSize));
                // From here on, coordinates are multiplied by 1/magnification. For example, with
                // magnification 0.5, a control at x 550 on panel1 prints at 1100 plus XOffset.
                e.Graphics.ScaleTransform(1 / magnification, 1 / magnification);
                drawControls(e.Graphics, panel1);
            };
        }
    }
}
