/*
 * Tests the nfpa form in this process. One stored label with an image checks the view. New and
 * edited labels check what reaches the nfpa table, the Symbols menu switch, the hazard prompts and
 * the printed position.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using oblavia;
using Xunit;
using Nfpa = oblavia.nfpa9x12;

public class NfpaTests
{
    static Nfpa.frmMain StartWithLabel()
    {
        string db = Helpers.NewDatabase(), image = Path.GetTempFileName();
        // The PNG exists on disk, so showImages loads it into sym1. The row's Images field holds
        // only this one path.
        new Bitmap(8, 8).Save(image, ImageFormat.Png);
        Helpers.Sql(db, "INSERT INTO nfpa (Name, SignalWord, CAS, Health, Fire, Reactivity, Specific, HealthHazards, OrganHazards, Comments, Images)"
            + " VALUES ('Acetone', 'DANGER', '67-64-1', 1, 3, 0, 'OX', 'Eyes', 'Liver', 'Keep closed', '" + image + "')");
        Nfpa.frmMain f = Helpers.StartNfpa(db);
        f.lstLabels.SelectedIndex = 0;
        return f;
    }

    [Fact]
    public void StoredLabelIsShownWithItsSymbols()
    {
        Nfpa.frmMain f = StartWithLabel();
        Assert.Equal("Acetone|DANGER|67-64-1|1|3|0|OX|Eyes|Liver", string.Join("|", f.lblName.Text, f.lblSignalWord.Text, f.txtCAS.Text,
            f.lblHealth.Text, f.lblFire.Text, f.lblReactivity.Text, f.lblSpecific.Text, f.lblHealthHazards.Text, f.lblOrganHazards.Text));
        // In view mode the signal word is centred. Edit mode aligns it left, as the next test
        // checks.
        Assert.Equal(ContentAlignment.TopCenter, f.lblSignalWord.TextAlign);
        // With one path, sym1 gets the image and sym2 stays empty.
        Assert.True(f.sym1.Image != null && f.sym2.Image == null);
        // The label is 1200 wide, which the print test finds as the paper width.
        Assert.Equal(1200, f.currentLabel.Width);
        f.Close();
    }

    [Fact]
    public void NewLabelIsSavedOnlyWithANameAndASignalWordFromTheList()
    {
        string db = Helpers.NewDatabase();
        Nfpa.frmMain f = Helpers.StartNfpa(db);
        f.btnNew.PerformClick();
        // New shows the editors and hides the read-only labels.
        Assert.True(f.txtName.Visible && f.nudFire.Visible && f.cboSignalWord.Visible && !f.lblFire.Visible);
        Assert.Equal(ContentAlignment.TopLeft, f.lblSignalWord.TextAlign);
        f.txtName.Text = "ab";
        f.cboSignalWord.Text = "DANGER";
        // Both refused saves show a dialog that Answer closes. The first has the name 'ab' with a
        // listed signal word; the second has a longer name with a signal word not in the list.
        Helpers.Answer(() => f.btnSave.PerformClick(), d => d.Close());
        f.txtName.Text = "Acetone";
        f.cboSignalWord.Text = "DANGEROUS";
        Helpers.Answer(() => f.btnSave.PerformClick(), d => d.Close());
        Assert.Equal(0L, Helpers.Scalar(db, "SELECT COUNT(*) FROM nfpa"));
        f.cboSignalWord.Text = "WARNING";
        f.nudFire.Value = 3;
        // The first Specific item is stored as 'W', as the query below shows.
        f.clbSpecific.SetItemChecked(0, true);
        f.btnSave.PerformClick();
        Assert.Equal("Acetone|WARNING|3|W", Helpers.Scalar(db, "SELECT Name || '|' || SignalWord || '|' || Fire || '|' || Specific FROM nfpa"));
        // Saving returns to SelectLabel mode, where the read-only labels show the saved values.
        Assert.Equal(DisplayMode.SelectLabel, f.CurrentMode);
        Assert.True(f.lblFire.Visible && f.lblFire.Text == "3");
        f.Close();
    }

    [Fact]
    public void SymbolsAndCommentsAreNeverShownTogether()
    {
        Nfpa.frmMain f = StartWithLabel();
        // The first click leaves the symbols view: the comments appear and the symbol panel hides.
        f.symbolsMenuItem.PerformClick();
        Assert.True(f.txtComments.Visible && f.lblComments.Visible && !f.pnlSymbols.Visible);
        f.btnEdit.PerformClick();
        // In edit mode, with comments chosen, neither the Images button nor the symbols show.
        Assert.False(f.btnEditImages.Visible || f.pnlSymbols.Visible);
        f.symbolsMenuItem.PerformClick();
        // Switching back brings back the symbols and the Images button and hides the comments,
        // even in edit mode.
        Assert.True(f.pnlSymbols.Visible && f.btnEditImages.Visible && !f.txtComments.Visible);
        f.Close();
    }

    [Fact]
    public void HazardTextsAreSetWithTheirButtonsAndSaved()
    {
        Nfpa.frmMain f = StartWithLabel();
        f.btnEdit.PerformClick();
        Helpers.Answer(() => f.btnEditOrganHazards.PerformClick(), d =>
        {
            // The prompt dialog's first control holds the TextBox, and its accept button confirms
            // the text.
            d.Controls[0].Controls.OfType<TextBox>().First().Text = "Kidneys";
            ((Button)d.AcceptButton).PerformClick();
        });
        Assert.Equal("Kidneys", f.lblOrganHazards.Text);
        f.btnSave.PerformClick();
        // Reloading from the database shows the text was saved, not only shown.
        Assert.Equal("Kidneys", f.mc.loadLabel(f.currentLabel.Id).OrganHazards);
        f.Close();
    }

    [Fact]
    public void PrintIsFullSizeAndMovedByTheOffsets()
    {
        Nfpa.frmMain f = StartWithLabel();
        f.SetupPrintDocument("PDF", f.getLabel());
        // The page is 1200 by 900 hundredths of an inch, matching the label's size.
        Assert.Equal(new Size(1200, 900), new Size(f.pDoc.DefaultPageSettings.PaperSize.Width, f.pDoc.DefaultPageSettings.PaperSize.Height));
        Rectangle text = Helpers.PrintedBox(f.pDoc, Helpers.Dark);
        // The diamond's numbers stand right of the 600-wide panel once scaled up to the label.
        Assert.True(text.Right > 1000, text.ToString());
        // XOffset 30 and YOffset 20 shift the print right and down by the same amounts, within
        // four for pixel sampling.
        f.mc.XOffset = 30;
        f.mc.YOffset = 20;
        f.SetupPrintDocument("PDF", f.getLabel());
        Rectangle moved = Helpers.PrintedBox(f.pDoc, Helpers.Dark);
        Assert.InRange(moved.Left - text.Left, 26, 34);
        Assert.InRange(moved.Top - text.Top, 16, 24);
        f.Close();
    }
}
