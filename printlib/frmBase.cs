/*
 * Supplies the window, menus, label list and mode handling shared by label modules, and leaves
 * layout, field mapping and validation to the derived form. The constructor builds the menus and
 * the side column and adds labelPanel, a derived property read while this constructor runs.
 * Picking a stored label loads and shows it through mc, New shows newLabel, Edit switches mode,
 * and save writes getLabel through mc and selects the saved row again. setMode remembers the last
 * non-editing mode so that leaving an edit returns to it. Printing builds a fresh PrintDocument
 * sized to the label, and drawControls renders the visible panel controls onto a graphics.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WinLabel = System.Windows.Forms.Label;

namespace oblavia
{
    /// <summary>
    /// Main window of a label module: the label panel that the module lays out, a side column with
    /// the label list and the commands, and the menu.
    /// </summary>
    public abstract class frmBase<T, C> : Form where T : Label where C : mcBase<T>
    {
        /// <summary>
        /// OnLoad already queries through mc, so it must be assigned before the form loads.
        /// </summary>
        public C mc;
        /// <summary>
        /// getLabel implementations take the Id and size from currentLabel; New points currentLabel
        /// at newLabel.
        /// </summary>
        protected internal T currentLabel, newLabel;
        /// <summary>
        /// The label of the current print job, set by SetupPrintDocument.
        /// </summary>
        protected T printLabel;
        /// <summary>
        /// SetupPrintDocument replaces it for each job; its PrinterSettings seed the print dialog.
        /// </summary>
        protected internal PrintDocument pDoc = new PrintDocument();
        protected internal MenuStrip menu = new MenuStrip();
        protected internal ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File"),
            recentMenu = new ToolStripMenuItem("&Recent databases"),
            settingsMenu = new ToolStripMenuItem("&Settings"), viewMenu = new ToolStripMenuItem("&View");
        protected internal FlowLayoutPanel side = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Width = 176 };
        protected internal ListBox lstLabels = new ListBox { Size = new Size(166, 160), DisplayMember = "name", ValueMember = "Id" };
        protected internal Button btnNew = new Button { Text = "&New" }, btnEdit = new Button { Text = "&Edit" },
            btnSave = new Button { Text = "&Save" };
        /// <summary>
        /// Last non-editing mode, to which selection and save return.
        /// </summary>
        private DisplayMode viewMode;

        protected frmBase()
        {
            fileMenu.DropDownItems.AddRange(new ToolStripItem[] {
                new ToolStripMenuItem("&Open database...", null, delegate { openDatabaseFile(); }), recentMenu,
                new ToolStripMenuItem("&Print...", null, delegate { print(false); }),
                new ToolStripMenuItem("Print pre&view...", null, delegate { print(true); }),
                new ToolStripMenuItem("E&xit", null, delegate { Close(); }) });
            // Rebuilt each time the menu opens so it lists paths added since; each item captures
            // its own path, and the submenu is disabled when empty.
            fileMenu.DropDownOpening += delegate
            {
                recentMenu.DropDownItems.Clear();
                foreach (string path in mc.DatabaseHistory) recentMenu.DropDownItems.Add(path, null, delegate { openDatabase(path); });
                recentMenu.Enabled = recentMenu.DropDownItems.Count > 0;
            };
            settingsMenu.DropDownItems.AddRange(new ToolStripItem[] {
                new ToolStripMenuItem("Label &font...", null, delegate { chooseFont(); }),
                new ToolStripMenuItem("Print &offsets...", null, delegate { setOffsets(); }) });
            menu.Items.AddRange(new ToolStripItem[] { fileMenu, settingsMenu, viewMenu });
            side.Controls.AddRange(new Control[] { lstLabels, btnNew, btnEdit, btnSave });
            // labelPanel is read during construction, so a derived form must create its panel in a
            // field initializer, which runs before this constructor.
            Controls.AddRange(new Control[] { labelPanel, side, menu });
            MainMenuStrip = menu;
            lstLabels.SelectedIndexChanged += delegate
            {
                // With the DataTable source the value is the Id column as a long; anything else,
                // such as null with nothing selected, is ignored.
                if (!(lstLabels.SelectedValue is long)) return;
                currentLabel = mc.loadLabel((long)lstLabels.SelectedValue);
                showLabel(currentLabel);
                // Picking a label during an edit returns to the remembered view mode.
                setMode(viewMode);
            };
            btnNew.Click += delegate
            {
                // Pointing currentLabel at newLabel lets getLabel copy newLabel's Id and size when
                // the entry is saved.
                currentLabel = newLabel;
                showLabel(newLabel);
                setMode(DisplayMode.NewEntry);
            };
            btnEdit.Click += delegate { setMode(DisplayMode.Edit); };
            btnSave.Click += delegate { save(); };
        }

        /// <summary>
        /// The panel that shows the label at its place on the form.
        /// </summary>
        protected abstract Control labelPanel { get; }

        public DisplayMode CurrentMode { get; private set; }

        protected bool editing
        {
            get { return CurrentMode == DisplayMode.NewEntry || CurrentMode == DisplayMode.Edit; }
        }

        /// <summary>
        /// Names each control field that has no parent yet and puts it on the label panel.
        /// </summary>
        protected void addLabelControls()
        {
            foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Controls already placed, e.g. in side or a header panel, keep their parent;
                // WinLabels get AutoSize, and the name set here is what Controls.Find matches.
                if (f.GetValue(this) is Control c && c.Parent == null)
                {
                    c.Name = f.Name;
                    if (c is WinLabel) c.AutoSize = true;
                    labelPanel.Controls.Add(c);
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Placed at load time, after the derived form has sized labelPanel: 6 pixels to its
            // right and just as tall.
            side.Location = new Point(labelPanel.Right + 6, labelPanel.Top);
            side.Height = labelPanel.Height;
            reloadLists();
            base.OnLoad(e);
        }

        public abstract void showLabel(T label);

        public abstract T getLabel();

        protected abstract bool testData();

        /// <summary>
        /// The stored labels that the list offers, as the columns Id and name.
        /// </summary>
        protected abstract DataTable labelList();

        protected abstract void showEditors(bool edit);

        protected virtual void setModeLocal(DisplayMode dm) { }

        protected virtual void reloadLists()
        {
            lstLabels.DataSource = labelList();
        }

        /// <summary>
        /// Reads the database's lists again after another database was opened.
        /// </summary>
        protected virtual void reloadTables()
        {
            // The base has only the label list to read again; modules reload their own tables
            // first.
            reloadLists();
        }

        /// <summary>
        /// Shows the label's values, or their edit controls in NewEntry and Edit mode.
        /// </summary>
        protected internal void setMode(DisplayMode dm)
        {
            CurrentMode = dm;
            // Only view modes are remembered, e.g. Edit entered from FullLabel keeps viewMode
            // FullLabel, so save returns there.
            if (!editing) viewMode = dm;
            btnSave.Enabled = editing;
            // Only direct TextBox children of labelPanel switch; text boxes inside nested panels
            // are left as they are.
            foreach (TextBox t in labelPanel.Controls.OfType<TextBox>())
            {
                t.ReadOnly = !editing;
                t.BorderStyle = editing ? BorderStyle.Fixed3D : BorderStyle.None;
                // Set again because a read-only TextBox otherwise takes the control colour.
                t.BackColor = Color.White;
            }
            showEditors(editing);
            setModeLocal(dm);
        }

        /// <summary>
        /// Shows the first control of each pair outside editing and the second while editing.
        /// </summary>
        protected static void swap(bool edit, params Control[] pairs)
        {
            for (int i = 0; i < pairs.Length; i += 2)
            {
                // Pairs need an even count; e.g. swap(true, a, b) hides a and shows b.
                pairs[i].Visible = !edit;
                pairs[i + 1].Visible = edit;
            }
        }

        private void save()
        {
            // Validation runs first so the focused editor's value is committed before testData and
            // getLabel read it.
            ValidateChildren();
            if (!testData()) return;
            T label = getLabel();
            mc.saveLabel(label);
            currentLabel = label;
            // Reloading replaces the list's source; selecting by the Id set by saveLabel reloads
            // the label through the list handler.
            reloadLists();
            lstLabels.SelectedValue = label.Id;
            // Called even when no row was reselected, e.g. after the label moved to another
            // project, so editing ends.
            setMode(viewMode);
        }

        public virtual void setFonts(string font)
        {
            setFonts(labelPanel, font);
        }

        /// <summary>
        /// Recursive, so controls in nested panels get the family too; each keeps its own size and
        /// style.
        /// </summary>
        private static void setFonts(Control parent, string font)
        {
            foreach (Control c in parent.Controls)
            {
                c.Font = new Font(font, c.Font.Size, c.Font.Style);
                setFonts(c, font);
            }
        }

        private void openDatabaseFile()
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = "Database (*.db)|*.db|All files|*.*" };
            if (dialog.ShowDialog() == DialogResult.OK) openDatabase(dialog.FileName);
        }

        private void openDatabase(string path)
        {
            try
            {
                mc.openDatabase(path);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, mc.ModuleName);
            }
            // Runs whether or not opening succeeded, so the lists match whatever connection is now
            // in place.
            reloadTables();
        }

        private void chooseFont()
        {
            // The dialog starts at 12 points in the stored family, and only the chosen family name
            // is kept.
            FontDialog dialog = new FontDialog { Font = new Font(mc.DefaultFont, 12) };
            if (dialog.ShowDialog() == DialogResult.OK) mc.DefaultFont = dialog.Font.Name;
        }

        private void setOffsets()
        {
            // Offsets are hundredths of an inch, from -1000 to 1000, that is up to 10 inches
            // either way.
            NumericUpDown x = new NumericUpDown { Minimum = -1000, Maximum = 1000, Value = mc.XOffset },
                y = new NumericUpDown { Minimum = -1000, Maximum = 1000, Value = mc.YOffset };
            // Closing the dialog without OK keeps the old offsets.
            if (prompt("Print offsets X, Y (1/100 inch)", x, y))
            {
                mc.XOffset = (int)x.Value;
                mc.YOffset = (int)y.Value;
            }
        }

        /// <summary>
        /// Shows the fields in a small dialog; true when it is closed with OK.
        /// </summary>
        protected static bool prompt(string title, params Control[] fields)
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Dock = DockStyle.Fill };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            panel.Controls.AddRange(fields);
            panel.Controls.Add(ok);
            // Sized to the widest field plus 20 and to each field's height plus 6, e.g. two fields
            // 20 high and a button 23 high give 26 + 26 + 23 + 20 = 95.
            Form dialog = new Form { Text = title, AcceptButton = ok, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent,
                ClientSize = new Size(fields.Max(c => c.Width) + 20, fields.Sum(c => c.Height + 6) + ok.Height + 20) };
            dialog.Controls.Add(panel);
            return dialog.ShowDialog() == DialogResult.OK;
        }

        private void print(bool preview)
        {
            ValidateChildren();
            if (!testData()) return;
            PrintDialog dialog = new PrintDialog { PrinterSettings = pDoc.PrinterSettings };
            // Preview skips the dialog and uses the printer already in pDoc's settings.
            if (!preview && dialog.ShowDialog() != DialogResult.OK) return;
            // getLabel reads the controls, so unsaved edits print as shown.
            SetupPrintDocument(dialog.PrinterSettings.PrinterName, getLabel());
            if (preview) new PrintPreviewDialog { Document = pDoc }.ShowDialog();
            else pDoc.Print();
        }

        /// <summary>
        /// A new pDoc for the printer and the label, on a page of the label's size turned upright.
        /// </summary>
        protected internal virtual void SetupPrintDocument(string printerName, T lbl)
        {
            printLabel = lbl;
            pDoc = new PrintDocument();
            pDoc.PrinterSettings.PrinterName = printerName;
            // Under Mono the Landscape flag is not set.
            if (!MonoSupport.IsRunningOnMono) pDoc.DefaultPageSettings.Landscape = lbl.Landscape;
            // PaperSize takes width then height in hundredths of an inch, so the sides are
            // swapped: a label 1200 wide and 900 high gets a page 900 wide and 1200 high.
            pDoc.DefaultPageSettings.PaperSize = new PaperSize(mc.ModuleName, lbl.Height, lbl.Width);
        }

        /// <summary>
        /// Draws the shown controls of parent at their places, the first control on top.
        /// </summary>
        protected static void drawControls(Graphics g, Control parent, params Control[] skip)
        {
            // The first control of a collection is topmost in WinForms, so drawing in reverse puts
            // it on top.
            foreach (Control c in parent.Controls.Cast<Control>().Reverse())
            {
                // Buttons are never printed, and skip applies inside nested panels too.
                if (!c.Visible || skip.Contains(c) || c is Button) continue;
                Rectangle r = c.Bounds;
                // A black background marks a line or bar, drawn as a solid rectangle with no text.
                if (c.BackColor == Color.Black) g.FillRectangle(Brushes.Black, r);
                else if (c is PictureBox p)
                {
                    if (p.Image != null) g.DrawImage(p.Image, r);
                }
                else if (c is Panel)
                {
                    // Child bounds are relative to their panel, so the origin moves to the panel
                    // and back afterwards.
                    g.TranslateTransform(r.X, r.Y);
                    drawControls(g, c, skip);
                    g.TranslateTransform(-r.X, -r.Y);
                }
                else
                {
                    // List controls print their checked entries one per line; other controls print
                    // their Text.
                    string text = c is ListView v ? string.Join("\n", v.CheckedItems.Cast<ListViewItem>().Select(i => i.Text))
                        : c is CheckedListBox k ? string.Join("\n", k.CheckedItems.Cast<object>()) : c.Text;
                    // ContentAlignment is a bit flag per place: 0x1, 0x2, 0x4 across the top, then
                    // 0x10 to 0x40 and 0x100 to 0x400. Controls that are not labels use 1, top
                    // left.
                    int a = c is WinLabel l ? (int)l.TextAlign : 1;
                    // E.g. MiddleRight 0x40 matches 0x444 and is at least 0x10, giving Far
                    // alignment centred vertically; BottomCenter 0x200 matches 0x222 and is at
                    // least 0x100.
                    g.DrawText(text, c.Font, new SolidBrush(c.ForeColor), r, new StringFormat {
                        Alignment = (a & 0x222) != 0 ? StringAlignment.Center : (a & 0x444) != 0 ? StringAlignment.Far : StringAlignment.Near,
                        LineAlignment = a >= 0x100 ? StringAlignment.Far : a >= 0x10 ? StringAlignment.Center : StringAlignment.Near });
                }
            }
        }
    }
}
