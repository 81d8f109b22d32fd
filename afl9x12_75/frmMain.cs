/*
 * Shows the editable label for this module and prints it. The constructor links the form to its
 * MainControl and sets up the print document with the saved printer and a paper size taken from
 * the die dimensions. It also restores the grid-line and border menu states from the settings. For
 * each page, pDoc_PrintPage turns portrait pages sideways, applies the calibration offsets and
 * calls DrawLabel. DrawLabel doubles the scale, then draws the heading, the common content and,
 * unless the danger level is 3, the signal word and symbol. testData rejects an equipment id that
 * is not at least three letters or digits.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using oblavia.afl9x12_75.Properties;

namespace oblavia.afl9x12_75
{
	/// <summary>
	/// Form to load and format data including ppe checkboxes 
	/// </summary>
	public class frmMain : frmAfl
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Pass reference to parent control
		/// </summary>
		/// <param name="mc"></param>
		public frmMain(MainControl mc)
		{
			// The controls must exist before the symbol image, the PPE check boxes and the menu
			// states below are set.
			InitializeComponent();

			//Set the common symbol object with right image
			pbSymbol.Image = new SvgImage(oblavia.Properties.Resources.Danger_white_svg);
			// mc is stored before the calls below that read it.
			this.mc = mc;
			addPPECheckBoxes();
			base.setProjectNames(mc.Projects);
			base.setLanguages(mc.Languages);
			
            // Selects the printer saved from the last print. pDoc_PrintPage updates that setting
            // when another valid printer is used.
            MonoSupport.AssignPreferredPrinter(pDoc.PrinterSettings, Settings.Default.preferredprinter);
            currentLabel = new afl(mc.DieSize.Width, mc.DieSize.Height, true);
			newLabel = new afl(mc.DieSize.Width, mc.DieSize.Height, true);
            
            // On Mono the landscape flag keeps its default.
            if (!MonoSupport.IsRunningOnMono)
            {
                pDoc.DefaultPageSettings.Landscape = currentLabel.Landscape;
            }
            // PaperSize takes width and then height, so the label height is passed as the paper
            // width and the label width as its height.
            pDoc.DefaultPageSettings.PaperSize = new System.Drawing.Printing.PaperSize(mc.ModuleName, currentLabel.Height, currentLabel.Width);
            pDoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.pDoc_PrintPage);
			// The handlers are attached before Checked is set from the settings, so a saved value
			// that differs from the current state fires them and applies it. setBordersVisibility
			// is also called at the end, so the borders match even when no change event fires.
			gridToolStripMenuItem.CheckedChanged += new EventHandler(this.gridToolStripMenuItem_CheckedChanged);
			gridToolStripMenuItem.Checked = Settings.Default.blackbarson;
			borderToolStripMenuItem.CheckedChanged += new EventHandler(this.borderToolStripMenuItem_CheckedChanged);
			borderToolStripMenuItem.Checked = Settings.Default.BordersVisible;
			setBordersVisibility();
		}

	    /// <summary>
	    /// Sets the event for printing page
	    /// </summary>
	    /// <param name="printerName"></param>
	    /// <param name="lbl"></param>
	    protected override void SetupPrintDocument(string printerName, afl lbl)
	    {
			base.SetupPrintDocument(printerName, lbl);
			// After the base setup, this form's page handler is attached, so printing runs through
			// its rotation and offset logic.
			pDoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.pDoc_PrintPage);
	    }
	
		/// <summary>
		/// displays black line rules.
		/// </summary>
		/// <param name="sender">the checkbox</param>
		/// <param name="e"></param>
		private void gridToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			// All three rule lines share one visibility flag, and the choice is saved at once.
			lsBottom.Visible = lsTop.Visible = lsMiddle.Visible = gridToolStripMenuItem.Checked;
			Settings.Default.blackbarson = gridToolStripMenuItem.Checked;
            if (MonoSupport.IsRunningOnMono) Settings.Default.SaveMono();
			else Settings.Default.Save();
		}
		/// <summary>
		/// Toggles the visibility of the barcode-strip borders,
		/// but maintains the space they occupy.
		/// </summary>
		/// <param name="sender">the checkbox</param>
		/// <param name="e"></param>
		private void borderToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			setBordersVisibility();
			Settings.Default.BordersVisible = borderToolStripMenuItem.Checked;
            Settings.Default.SaveXPlat();
		}
		private void setBordersVisibility()
		{
			lblTop.Visible = lblRight.Visible = lblBottom.Visible = lblLeft.Visible = borderToolStripMenuItem.Checked;
		}

		/// <summary>
		/// Prints the label on the page
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void pDoc_PrintPage(object sender, PrintPageEventArgs e)
		{
			//set is preview so that font will not break on enter
			m_IsPreview = ((PrintDocument)sender).PrintController.IsPreview;
			
			//set the preffered printer if changed
            if (pDoc.PrinterSettings.PrinterName != Settings.Default.preferredprinter && pDoc.PrinterSettings.IsValid)
            {
                // The setting changes only when the printer differs and PrinterSettings reports it
                // valid, so an invalid printer name is never stored.
                Settings.Default.preferredprinter = pDoc.PrinterSettings.PrinterName;
                
                if (MonoSupport.IsRunningOnMono) Settings.Default.SaveMono();
                else Settings.Default.Save();
			}

			// Portrait pages draw the label sideways. Because the transforms are prepended,
			// drawing coordinates are first rotated by -90 degrees and then moved down by the page
			// height, which brings the rotated label back onto the page.
			if (! e.PageSettings.Landscape)
			{
                //set offset for paper HP4050 paper rotation
                if (MonoSupport.IsRunningOnMono && !m_IsPreview)
                {
                    //for some reason mono is using a large scaling value
                    //that has to be reduced before we translate
                    e.Graphics.SetTranslateFactor(0.72f);
                    // Under Mono, outside preview, the translation uses a reduced factor and a
                    // page height scaled by MonoSupport's correction instead of the plain height.
                    e.Graphics.TranslateTransform(0, e.PageBounds.Height * MonoSupport.TranslateCorrection, MatrixOrder.Prepend);
                }
                else
                {
                    e.Graphics.TranslateTransform(0 , e.PageBounds.Height, MatrixOrder.Prepend);
                }

				e.Graphics.RotateTransform(-90, MatrixOrder.Prepend);
			}
			// This translation is also prepended, and DrawLabel prepends its 2x scale after it.
			// The offsets therefore move the label along its own axes in unscaled units: an
			// XOffset of 10 moves it 10 units, not 20.
			e.Graphics.TranslateTransform(mc.XOffset, mc.YOffset);
			DrawLabel(printLabel, e.Graphics);
            // Reset so that drawing outside a print pass is not treated as a preview.
            m_IsPreview = false;
		}

		/// <summary>
		/// Draws the heading and the common label contents at double scale
		/// </summary>
		/// <param name="label">label to draw using coordinates in label</param>
		/// <param name="g">printer graphics</param>
		public override void DrawLabel(afl label, Graphics g)
		{
			// Form coordinates are half the die size, so doubling maps the 640 by 440 panel onto
			// the 1280 by 880 label.
			g.ScaleTransform(2, 2);
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			// The heading box uses the label control's position with 10 extra width, and the text
			// is centred in both directions inside it.
			RectangleF r = new Rectangle(lblHeading.Left, lblHeading.Top, lblHeading.Width + 10, lblHeading.Height);
			g.DrawText(lblHeading.Text, lblHeading.Font, Brushes.Black, r, format);
			DrawCommonLabel(label, g);
			// At danger level 3 no signal word or symbol is drawn.
			if (label.DangerLevel != 3)
			{
				DrawSignalWordAndSymbol(g, 498, label);
			}
		}

	
		private void frmMain_Load(object sender, EventArgs e)
		{
			setMode(DisplayMode.FullLabel);
		}

		protected override void setLanguageText()
		{
			base.setLanguageText();
			// After the base sets the language texts, the danger text is rescaled to fit them.
			scaleDanger();
		}

		///<inheritdoc/>
		/// <summary>
		///  Validate the equipment id before printing.
		/// </summary>
		protected override bool testData()
		{
			// The whole id must be letters and digits, at least 3 of them.
			Regex r = new Regex(@"^[a-zA-Z0-9]{3,}$");
			// For example, AB1 and 9x12 pass. ab, A-12 and an empty id fail and show the message.
			if (r.IsMatch(txtEquipmentid.Text))
			{
				return true;
			}
			MessageBox.Show("Equipment name must be an alpha-numeric string of at least 3 characters",mc.ModuleName, MessageBoxButtons.OK);
			return false;
		}

		/// <summary>
		/// Create the label to use the class object dimensions
		/// </summary>
		/// <returns></returns>
		public override afl getLabel()
		{
			// The base builds the label, and its width and height are then forced to the die size.
			afl l = base.getLabel();
			l.Width = mc.DieSize.Width;
			l.Height = mc.DieSize.Height;
			return l;
		}

		/// <summary>
		/// Dispose of managed resources
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Embedded designer initialization routine
		/// </summary>
		private void InitializeComponent()
		{
			pAfl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbSymbol)).BeginInit();
			this.pHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblDanger
			// 
			this.lblDanger.Font = new System.Drawing.Font("Arial", 69.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblDanger.Location = new System.Drawing.Point(130, 7);
			this.lblDanger.Size = new System.Drawing.Size(443, 108);
			// 
			// txtBoundary
			// 
			this.txtBoundary.Location = new System.Drawing.Point(238, 277);
			this.txtBoundary.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.txtBoundary.Size = new System.Drawing.Size(95, 19);
			// 
			// lblWorkingDistance
			// 
			this.lblWorkingDistance.Location = new System.Drawing.Point(9, 261);
			// 
			// txtVac
			// 
			this.txtVac.Location = new System.Drawing.Point(11, 300);
			this.txtVac.Margin = new System.Windows.Forms.Padding(0, 4, 0, 0);
			this.txtVac.Size = new System.Drawing.Size(55, 20);
			// 
			// lblLimAppBoundary
			// 
			this.lblLimAppBoundary.Location = new System.Drawing.Point(9, 357);
			this.lblLimAppBoundary.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
			// 
			// lblFlashHazCat
			// 
			this.lblFlashHazCat.Location = new System.Drawing.Point(9, 223);
			this.lblFlashHazCat.Margin = new System.Windows.Forms.Padding(1, 0, 3, 0);
			// 
			// lblVacShock
			// 
			this.lblVacShock.Location = new System.Drawing.Point(8, 296);
			this.lblVacShock.MaximumSize = new System.Drawing.Size(265, 0);
			this.lblVacShock.MinimumSize = new System.Drawing.Size(265, 0);
			this.lblVacShock.Size = new System.Drawing.Size(265, 14);
			this.lblVacShock.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblIncidentEnergy
			// 
			this.lblIncidentEnergy.Location = new System.Drawing.Point(8, 242);
			this.lblIncidentEnergy.Margin = new System.Windows.Forms.Padding(1, 0, 3, 0);
			// 
			// lblFlashProtection
			// 
			this.lblFlashProtection.Location = new System.Drawing.Point(6, 200);
			this.lblFlashProtection.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblFlashProtection.MaximumSize = new System.Drawing.Size(320, 28);
			this.lblFlashProtection.Size = new System.Drawing.Size(320, 20);
			// 
			// lblFlashProtBoundary
			// 
			this.lblFlashProtBoundary.Location = new System.Drawing.Point(9, 279);
			this.lblFlashProtBoundary.Margin = new System.Windows.Forms.Padding(1, 0, 3, 0);
			// 
			// lblShockProtection
			// 
			this.lblShockProtection.Font = new System.Drawing.Font("Arial", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblShockProtection.Location = new System.Drawing.Point(6, 342);
			this.lblShockProtection.Size = new System.Drawing.Size(115, 14);
			// 
			// lblHeading
			// 
			this.lblHeading.Font = new System.Drawing.Font("Arial", 15.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblHeading.Location = new System.Drawing.Point(-1, 130);
			this.lblHeading.Size = new System.Drawing.Size(640, 61);
			this.lblHeading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblResAppBoundary
			// 
			this.lblResAppBoundary.Location = new System.Drawing.Point(9, 375);
			this.lblResAppBoundary.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
			// 
			// txtCategory
			// 
			this.txtCategory.Location = new System.Drawing.Point(238, 220);
			this.txtCategory.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.txtCategory.Size = new System.Drawing.Size(95, 20);
			// 
			// txtRating
			// 
			this.txtRating.Location = new System.Drawing.Point(186, 240);
			this.txtRating.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.txtRating.Size = new System.Drawing.Size(46, 18);
			// 
			// txtRestricted
			// 
			this.txtRestricted.Location = new System.Drawing.Point(238, 373);
			this.txtRestricted.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.txtRestricted.Size = new System.Drawing.Size(96, 20);
			// 
			// txtLimited
			// 
			this.txtLimited.Location = new System.Drawing.Point(238, 355);
			this.txtLimited.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.txtLimited.Size = new System.Drawing.Size(96, 20);
			// 
			// txtEquipmentid
			// 
			this.txtEquipmentid.Location = new System.Drawing.Point(148, 409);
			this.txtEquipmentid.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
			this.txtEquipmentid.Size = new System.Drawing.Size(169, 20);
			// 
			// txtCondition
			// 
			this.txtCondition.Location = new System.Drawing.Point(11, 321);
			this.txtCondition.Size = new System.Drawing.Size(320, 20);
			// 
			// lblPPEChecks
			// 
			this.lblPPEChecks.Location = new System.Drawing.Point(346, 200);
			this.lblPPEChecks.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			// 
			// lblEquipmentID
			// 
			this.lblEquipmentID.Location = new System.Drawing.Point(3, 409);
			// 
			// pAfl
			// 
			this.pAfl.Location = new System.Drawing.Point(4, 28);
			this.pAfl.Size = new System.Drawing.Size(640, 440);
			// 
			// pbSymbol
			// 
			this.pbSymbol.Location = new System.Drawing.Point(51, 12);
			this.pbSymbol.Size = new System.Drawing.Size(102, 102);
			// 
			// lsBottom
			// 
			this.lsBottom.Location = new System.Drawing.Point(-5, 396);
			this.lsBottom.Size = new System.Drawing.Size(670, 4);
			this.lsBottom.TabIndex = 188;
			this.lsBottom.Visible = false;
			// 
			// lsMiddle
			// 
			this.lsMiddle.Location = new System.Drawing.Point(334, 196);
			this.lsMiddle.Size = new System.Drawing.Size(4, 200);
			this.lsMiddle.TabIndex = 187;
			this.lsMiddle.Visible = false;
			// 
			// lsTop
			// 
			this.lsTop.Location = new System.Drawing.Point(-5, 194);
			this.lsTop.Size = new System.Drawing.Size(670, 4);
			this.lsTop.TabIndex = 186;
			this.lsTop.Visible = false;
			// 
			// pHeader
			// 
			this.pHeader.Size = new System.Drawing.Size(654, 127);
			// 
			// cmbVacShock
			// 
			this.cmbVacShock.Location = new System.Drawing.Point(69, 299);
			this.cmbVacShock.Size = new System.Drawing.Size(264, 21);
			// 
			// txtWorkingDistance
			// 
			this.txtWorkingDistance.Location = new System.Drawing.Point(238, 259);
			this.txtWorkingDistance.Size = new System.Drawing.Size(95, 18);
			// 
			// lblIncidentEnergyUnit
			// 
			this.lblIncidentEnergyUnit.Location = new System.Drawing.Point(235, 242);
			this.lblIncidentEnergyUnit.Size = new System.Drawing.Size(54, 14);
			this.lblIncidentEnergyUnit.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblDateOfAssessment
			// 
			this.lblDateOfAssessment.Location = new System.Drawing.Point(328, 411);
			// 
			// dtpDate
			// 
			this.dtpDate.Location = new System.Drawing.Point(546, 408);
			this.dtpDate.Margin = new System.Windows.Forms.Padding(2, 1, 2, 2);
			this.dtpDate.Size = new System.Drawing.Size(85, 22);
			this.dtpDate.TabIndex = 12;
			this.dtpDate.Value = new System.DateTime(2012, 1, 6, 0, 0, 0, 0);
			// 
			// lblRight
			// 
			this.lblRight.Location = new System.Drawing.Point(635, 0);
			this.lblRight.Size = new System.Drawing.Size(5, 440);
			// 
			// lblBottom
			// 
			this.lblBottom.Location = new System.Drawing.Point(0, 435);
			this.lblBottom.Size = new System.Drawing.Size(640, 5);
			// 
			// lblLeft
			// 
			this.lblLeft.Size = new System.Drawing.Size(5, 438);
			// 
			// lblTop
			// 
			this.lblTop.Size = new System.Drawing.Size(639, 5);
			// 
			// lblPPECategory
			// 
			this.lblPPECategory.Location = new System.Drawing.Point(600, 203);
			// 
			// cmbPPECategory
			// 
			this.cmbPPECategory.Location = new System.Drawing.Point(594, 200);
			// 
			// listViewPPE
			// 
			this.listViewPPE.Location = new System.Drawing.Point(341, 223);
			this.listViewPPE.Size = new System.Drawing.Size(288, 170);
			// 
			// frmMain
			// 
			this.ClientSize = new System.Drawing.Size(826, 484);
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Load += new System.EventHandler(this.frmMain_Load);
			pAfl.ResumeLayout(false);
			pAfl.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbSymbol)).EndInit();
			this.pHeader.ResumeLayout(false);
			this.pHeader.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
