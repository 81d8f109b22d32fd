/*
 * The form edits the 9 x 12 diamond label at half scale: it builds the current and new labels at
 * MainControl's die size and supplies the background image on demand. showSymbols and hideSymbols
 * swap the symbol strip with the comments box and keep showComments in step. setModeLocal reads
 * that flag to decide the strip and edit button. On load it sets the title, arranges controls,
 * enters SelectLabel mode, then shows symbols. testData checks the name and signal word before a
 * label is accepted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using oblavia.nfpa9x12.Properties;

namespace oblavia.nfpa9x12
{
  /// <summary>
  /// Form for the 9 x 12 inch die-cut diamond label, shown at half scale.
  /// </summary>
  public class frmMain : frmNfpa
  {
    public override SvgImage BackgroundSvg
    {
      get
      {
        // The SVG is built from the embedded resource on first access and reused after that.
        if (m_BackgroundSvg == null)
        {
          m_BackgroundSvg = new SvgImage(Properties.Resources.NFPA_DieCut_9x12);
        }
        return m_BackgroundSvg;
      }
    }

    private SvgImage m_BackgroundSvg;
    
    #region  Public methods

    public frmMain( MainControl mc )
    {
      // Half scale matches the layout: panel1 is 600 x 450, half of the 1200 x 900 die size. It is
      // set before InitializeComponent runs.
      magnification = 0.5F;

      // Required for Windows Form Designer support
      //
      InitializeComponent();
      this.mc = mc;

      // with automatic print option set preferrred printer
      MonoSupport.AssignPreferredPrinter(
        pDoc.PrinterSettings, Settings.Default.preferredprinter);

      // The label takes DieSize from MainControl, 1200 x 900, i.e. 9 x 12 inches at 100 units per
      // inch.
      currentLabel = new nfpa(mc.DieSize.Width, mc.DieSize.Height, true);
      newLabel = new nfpa(mc.DieSize.Width, mc.DieSize.Height, true);
    }
    #endregion

    #region Protected methods

    protected override void showSymbols()
    {
      if (CurrentMode == DisplayMode.NewEntry || CurrentMode == DisplayMode.Edit)
      {
        // In any other mode the button keeps whatever visibility it already had.
        btnEditImages.Visible = true;
      }
      pnlSymbols.Visible = true;
      // Each child control is shown one by one as well as the panel.
      foreach (Control c in pnlSymbols.Controls)
      {
        c.Visible = true;
      }
      // Symbols and comments share the same area below the diamond, so showing one hides the
      // other.
      lblComments.Visible = txtComments.Visible = showComments = false;
    }

    protected override void hideSymbols()
    {
      btnEditImages.Visible = false;
      pnlSymbols.Visible = false;
      foreach (Control c in pnlSymbols.Controls)
      {
        c.Visible = false;
      }
      // Clearing showComments in showSymbols and setting it here keeps setModeLocal consistent
      // with the current view.
      lblComments.Visible = txtComments.Visible = showComments = true;
     }
    #endregion

    #region Private methods

    private void frmMain_Load(object sender, EventArgs e)
    {
      Text = mc.ModuleName;
      arrangeControls();
      setMode(DisplayMode.SelectLabel);
      // Called after setMode, so the form opens with symbols shown and comments hidden whatever
      // the mode left.
      showSymbols();
    }

    protected override void setModeLocal(DisplayMode dm)
    {
      // The symbol strip and its edit button follow the comments flag, not the mode alone.
      pnlSymbols.Visible = !showComments;
      // The signal word is centred while a label is being selected and left-aligned in every other
      // mode.
      lblSignalWord.TextAlign = dm == DisplayMode.SelectLabel ?
        ContentAlignment.TopCenter :
        ContentAlignment.TopLeft;
      // The signal word label sits behind the signal word combo box, which overlaps it.
      lblSignalWord.SendToBack();
      if (dm == DisplayMode.NewEntry || dm == DisplayMode.Edit)
      {
        // Outside NewEntry and Edit the button is not touched here.
        btnEditImages.Visible = !showComments;
      }
    }

    /// <summary>
    /// Returning false leaves the message shown and blocks the label; both checks must pass to
    /// return true.
    /// </summary>
    protected override bool testData()
    {
      // Only the length is checked, so any three characters pass, including spaces.
      if (txtName.Text.Length < 3)
      {
        MessageBox.Show("Chemical name must be an alpha-numeric string of at least 3 characters",
          mc.ModuleName, MessageBoxButtons.OK);
        return false;
      }
      // Free text typed into the combo box is rejected unless it equals one of its list items.
      if (!cboSignalWord.Items.Contains(cboSignalWord.Text))
      {
        MessageBox.Show("Signal word must be selected from the list!",
          mc.ModuleName, MessageBoxButtons.OK);
        return false;
      }
      return true;
    }

    #endregion
 
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// panel1 is 600 x 450 at (4, 4), and the client area adds 8 on each axis for that 4-pixel
    /// margin on both sides.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
      panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(imgSpecificRating)).BeginInit();
      pnlSymbols.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(sym8)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(sym7)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(sym6)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(sym5)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(sym4)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(sym3)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(sym2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(sym1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(nudHealth)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(nudReactivity)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(nudFire)).BeginInit();
      SuspendLayout();
      //
      //panel1
      //
      panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
      panel1.Font = new Font("Arial", 36F, FontStyle.Bold, GraphicsUnit.Point, 0);
      panel1.Location = new System.Drawing.Point(4, 4);
      panel1.Size = new System.Drawing.Size(200 * 3, 150 * 3);
      //
      //btnEditOrganHazards
      //
      btnEditOrganHazards.Location = new Point(343, 285);
      //
      //btnEditHealthHazards
      //
      btnEditHealthHazards.Location = new Point(245, 179);
      //
      //imgSpecificRating
      //
      imgSpecificRating.Location = new Point(371, 228);
      imgSpecificRating.Size = new Size(90, 90);
      //
      //lblSpecific
      //
      lblSpecific.AutoSize = false;
      lblSpecific.Font = new Font(
        "Microsoft Sans Serif", 33.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
      lblSpecific.Location = new Point(350, 239);
      lblSpecific.Size = new Size(132, 83);
      lblSpecific.TextAlign = ContentAlignment.MiddleCenter;
      //
      //lblReactivity
      //
      lblReactivity.AutoSize = false;
      lblReactivity.Font = new Font(
        "Microsoft Sans Serif", 99.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
      lblReactivity.Location = new Point(465, 108);
      lblReactivity.Size = new Size(75, 169);
      lblReactivity.TextAlign = ContentAlignment.MiddleCenter;
      //
      //lblFire
      //
      lblFire.AutoSize = false;
      lblFire.Font = new Font(
        "Microsoft Sans Serif", 99.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
      lblFire.Location = new Point(378, 12);
      lblFire.Size = new Size(75, 169);
      lblFire.TextAlign = ContentAlignment.MiddleCenter;
      //
      //lblHealth
      //
      lblHealth.AutoSize = false;
      lblHealth.Font = new Font(
        "Microsoft Sans Serif", 99.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
      lblHealth.Location = new Point(289, 108);
      lblHealth.Size = new Size(75, 169);
      lblHealth.TextAlign = ContentAlignment.MiddleCenter;
      //
      //pnlSymbols
      //
      pnlSymbols.Location = new Point(27, 368);
      pnlSymbols.Size = new Size(545, 66);
      //
      //btnEditImages
      //
      btnEditImages.Location = new Point(719, 424);
      //
      //sym8
      //
      sym8.Location = new Point(479, 5);
      sym8.Size = new Size(56, 56);
      //
      //sym7
      //
      sym7.Location = new Point(412, 5);
      sym7.Size = new Size(56, 56);
      //
      //sym6
      //
      sym6.Location = new Point(345, 5);
      sym6.Size = new Size(56, 56);
      //
      //sym5
      //
      sym5.Location = new Point(278, 5);
      sym5.Size = new Size(56, 56);
      //
      //sym4
      //
      sym4.Location = new Point(211, 5);
      sym4.Size = new Size(56, 56);
      //
      //sym3
      //
      sym3.Location = new Point(144, 5);
      sym3.Size = new Size(56, 56);
      //
      //sym2
      //
      sym2.Location = new Point(77, 5);
      sym2.Size = new Size(56, 56);
      //
      //sym1
      //
      sym1.Location = new Point(10, 5);
      sym1.Size = new Size(56, 56);
      //
      //lblMSDS
      //
      lblMSDS.Font = new Font(
        "Arial", 5.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      lblMSDS.Location = new Point(190, 437);
      lblMSDS.Size = new Size(218, 12);
      //
      //lblOrganHazards
      //
      lblOrganHazards.Location = new Point(2, 285);
      lblOrganHazards.Size = new Size(335, 84);
      //
      //lblHealthHazards
      //
      lblHealthHazards.Location = new Point(3, 179);
      lblHealthHazards.Size = new Size(236, 83);
      //
      //lblOH
      //
      lblOH.Font = new Font(
        "Arial", 11.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
      lblOH.Location = new Point(1, 266);
      lblOH.Size = new Size(148, 22);
      //
      //lblHH
      //
      lblHH.Font = new Font(
        "Arial", 11.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
      lblHH.Location = new Point(2, 159);
      lblHH.Size = new Size(153, 22);
      //
      //lblSignalWord
      //
      lblSignalWord.AutoSize = false;
      lblSignalWord.Font = new Font(
        "Arial", 24F, FontStyle.Bold, GraphicsUnit.Point, 0);
      lblSignalWord.Location = new Point(2, 83);
      lblSignalWord.Size = new Size(305, 38);
      //
      //lblCAS
      //
      lblCAS.Font = new Font(
        "Arial", 11.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
      lblCAS.Location = new Point(3, 131);
      lblCAS.Size = new Size(51, 22);
      //
      //txtCAS
      //
      txtCAS.Font = new Font(
        "Arial", 11.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
      txtCAS.Location = new Point(67, 128);
      txtCAS.Size = new Size(197, 25);
      txtCAS.TabIndex = 2;
      //
      //cboSignalWord
      //
      cboSignalWord.Font = new Font(
        "Arial", 11.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
      cboSignalWord.Location = new Point(227, 91);
      cboSignalWord.Size = new Size(146, 26);
      cboSignalWord.TabIndex = 1;
      //
      //nudHealth
      //
      nudHealth.BackColor = System.Drawing.SystemColors.Window;
      nudHealth.Font = new Font(
        "Microsoft Sans Serif", 86.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
      nudHealth.Location = new Point(293, 118);
      nudHealth.Size = new Size(80, 134);
      //
      //nudReactivity
      //
      nudReactivity.BackColor = System.Drawing.SystemColors.Window;
      nudReactivity.Font = new Font(
        "Microsoft Sans Serif", 86.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
      nudReactivity.Location = new Point(471, 118);
      nudReactivity.Size = new Size(80, 134);
      //
      //nudFire
      //
      nudFire.BackColor = System.Drawing.SystemColors.Window;
      nudFire.Font = new Font(
        "Microsoft Sans Serif", 86.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
      nudFire.Location = new Point(383, 17);
      nudFire.Size = new Size(80, 134);
      //
      //lblName
      //
      lblName.Font = new Font(
        "Arial", 28.5F, FontStyle.Bold);
      lblName.Location = new Point(3, 2);
      lblName.Size = new Size(332, 77);
      lblName.Text = "Chemical Name:";
      //
      //txtName
      //
      txtName.Font = new Font(
        "Arial", 18F, FontStyle.Bold, GraphicsUnit.Point, 0);
      txtName.Location = new Point(3, 2);
      txtName.Margin = new Padding(3, 3, 17, 3);
      txtName.MaximumSize = new Size(541, 130);
      txtName.MaxLength = 255;
      txtName.Multiline = true;
      txtName.Size = new Size(332, 77);
      //
      //txtComments
      //
      txtComments.Font = new Font(
        "Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      txtComments.Location = new Point(4, 390);
      txtComments.Size = new Size(590, 40);
      //
      //txtPPE
      //
      txtPPE.Location = new Point(974, 683);
      txtPPE.Visible = false;
      //
      //lblPPE
      //
      lblPPE.Location = new Point(875, 686);
      lblPPE.Visible = false;
      //
      //txtStorage
      //
      txtStorage.Location = new Point(744, 719);
      txtStorage.Visible = false;
      //
      //lblStorage
      //
      lblStorage.Location = new Point(555, 722);
      lblStorage.Visible = false;
      //
      //lblComments
      //
      lblComments.Font = new Font(
        "Arial", 11.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
      lblComments.Location = new Point(4, 372);
      lblComments.Size = new Size(90, 22);
      //
      //clbSpecific
      //
      clbSpecific.Font = new Font(
        "Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      clbSpecific.Location = new Point(371, 266);
      clbSpecific.Size = new Size(201, 94);
      //
      //frmMain
      //
      ClientSize = new Size(200 * 3 + 8, 150 * 3 + 8);
      Name = "frmMain";
      ShowIcon = false;
      Load += new EventHandler(frmMain_Load);
      panel1.ResumeLayout(false);
      panel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(imgSpecificRating)).EndInit();
      pnlSymbols.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(sym8)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(sym7)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(sym6)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(sym5)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(sym4)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(sym3)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(sym2)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(sym1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(nudHealth)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(nudReactivity)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(nudFire)).EndInit();
      ResumeLayout(false);
    }
  }
}
