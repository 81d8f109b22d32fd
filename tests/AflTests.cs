/*
 * Drives the AFL form in this process against a fresh database for each test. The tests check what
 * the form shows, what it writes to the afl table, where its print lands on a preview page, and
 * which settings survive a reload. Settings and the main form are shared across the process, so
 * each test closes its form and checks saved values by reloading Settings.Default from disk.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using oblavia;
using Xunit;
using Afl = oblavia.afl9x12_75;

public class AflTests
{
    static Afl.frmMain StartWithLabel(int dangerLevel)
    {
        // Inserts one afl row with the given danger level and selects it. As the only row, it is
        // index 0 of the list.
        string db = Helpers.NewDatabase();
        Helpers.Sql(db, "INSERT INTO afl (Project, EquipmentId, DangerLevel, Category, Vac, VacShock, PPECategory, PPE, Assessed)"
            + " VALUES ('Plant A', 'MCC-101', " + dangerLevel + ", '2', '480', 'VAC', '2', '1,3', '2024-05-06')");
        Afl.frmMain f = Helpers.StartAfl(db);
        f.lstLabels.SelectedIndex = 0;
        return f;
    }

    [Fact]
    public void StoredLabelIsShown()
    {
        Afl.frmMain f = StartWithLabel(1);
        Assert.Equal("Plant A", f.cboProject.Text);
        Assert.Equal("MCC-101", f.txtEquipmentid.Text);
        // Danger level 1 gives the signal word DANGER. The Vac and VacShock columns are joined
        // with a space.
        Assert.Equal("DANGER", f.lblDanger.Text);
        Assert.Equal("480 VAC", f.lblVacShock.Text);
        Assert.Equal("2", f.lblPPECategory.Text);
        // The stored PPE list '1,3' checks two items, in list order.
        Assert.Equal(new[] { "Hard hat", "Face shield" }, f.listViewPPE.CheckedItems.Cast<ListViewItem>().Select(i => i.Text));
        Assert.Equal(new DateTime(2024, 5, 6), f.dtpDate.Value);
        // The label is 1280 wide. The print test finds this as the paper's height, because the
        // label is turned onto the page.
        Assert.Equal(1280, f.currentLabel.Width);
        f.Close();
    }

    [Fact]
    public void NewLabelIsSavedOnlyWithAValidEquipmentIdAndEdited()
    {
        string db = Helpers.NewDatabase();
        Afl.frmMain f = Helpers.StartAfl(db);
        f.cboProject.Text = "Plant B";
        f.btnNew.PerformClick();
        f.txtEquipmentid.Text = "12";
        // The id '12' is refused with a dialog, which Answer closes. Without Answer, PerformClick
        // would block on the modal dialog.
        Helpers.Answer(() => f.btnSave.PerformClick(), d => d.Close());
        Assert.Equal(0L, Helpers.Scalar(db, "SELECT COUNT(*) FROM afl"));
        f.txtEquipmentid.Text = "AB1";
        f.nudDangerLevel.Value = 2;
        f.listViewPPE.Items[0].Checked = true;
        f.btnSave.PerformClick();
        // Checking the first PPE item stores '1'.
        Assert.Equal("Plant B|AB1|2|1", Helpers.Scalar(db, "SELECT Project || '|' || EquipmentId || '|' || DangerLevel || '|' || PPE FROM afl"));
        // After saving, the form returns to full label mode with the new row selected by its name.
        Assert.Equal(DisplayMode.FullLabel, f.CurrentMode);
        Assert.Equal("AB1", ((DataRowView)f.lstLabels.SelectedItem)["name"]);
        f.btnEdit.PerformClick();
        f.txtCategory.Text = "3";
        f.btnSave.PerformClick();
        // The count is still 1, so saving after Edit updated the row instead of adding another.
        Assert.Equal("1|3", Helpers.Scalar(db, "SELECT COUNT(*) || '|' || Category FROM afl"));
        f.Close();
    }

    [Fact]
    public void PrintTurnsTheLabelOntoThePageMovedByTheOffsets()
    {
        Afl.frmMain f = StartWithLabel(1);
        // The saved printer is cleared first, so the check below shows that SetupPrintDocument
        // stored the chosen one.
        Afl.Properties.Settings.Default.preferredprinter = "";
        f.SetupPrintDocument("PDF", f.getLabel());
        // The page is 880 by 1280 although the label is 1280 wide, because the label is turned
        // onto the page.
        Assert.Equal("AFL 880 1280", f.pDoc.DefaultPageSettings.PaperSize.PaperName + " " + f.pDoc.DefaultPageSettings.PaperSize.Width + " " + f.pDoc.DefaultPageSettings.PaperSize.Height);
        Rectangle header = Helpers.PrintedBox(f.pDoc, Helpers.Red);
        // The header runs along the label's top, which the turn puts along the page's left side.
        Assert.True(header.Height > 1000 && header.Width < 300, header.ToString());
        // The offsets follow the label's axes. After the turn, XOffset 50 moves the header up the
        // page by about 50 and YOffset 40 moves it right by about 40. The ranges allow for
        // PrintedBox sampling every second pixel.
        f.mc.XOffset = 50;
        f.mc.YOffset = 40;
        f.SetupPrintDocument("PDF", f.getLabel());
        Rectangle moved = Helpers.PrintedBox(f.pDoc, Helpers.Red);
        Assert.InRange(moved.Left - header.Left, 36, 44);
        Assert.InRange(header.Bottom - moved.Bottom, 46, 54);
        Afl.Properties.Settings.Default.Reload();
        // Reloading from disk shows the printer was saved, not only set in memory.
        Assert.Equal("PDF", Afl.Properties.Settings.Default.preferredprinter);
        f.Close();
    }

    [Fact]
    public void DangerLevel3PrintsNeitherSignalWordNorSymbol()
    {
        Afl.frmMain f = StartWithLabel(3);
        f.SetupPrintDocument("PDF", f.getLabel());
        // At danger level 3, no red pixel is printed and the signal word is empty.
        Assert.Equal(Rectangle.Empty, Helpers.PrintedBox(f.pDoc, Helpers.Red));
        Assert.Equal("", f.lblDanger.Text);
        f.SetupPrintDocument("PDF", f.getLabel());
        // A freshly set-up document still prints dark pixels, so the rest of the label is drawn.
        Assert.NotEqual(Rectangle.Empty, Helpers.PrintedBox(f.pDoc, Helpers.Dark));
        f.Close();
    }

    [Fact]
    public void GridLinesAndBordersFollowTheViewMenuAfterARestart()
    {
        Afl.frmMain f = Helpers.StartAfl(Helpers.NewDatabase());
        // The starting states are recorded so the test holds whichever values were saved before.
        bool grid = f.gridToolStripMenuItem.Checked, borders = f.borderToolStripMenuItem.Checked;
        f.gridToolStripMenuItem.PerformClick();
        f.borderToolStripMenuItem.PerformClick();
        Assert.Equal(!grid, f.lsTop.Visible);
        Assert.Equal(!borders, f.lblLeft.Visible);
        f.Close();
        Afl.Properties.Settings.Default.Reload();
        f = Helpers.StartAfl(Helpers.NewDatabase());
        // After a restart, both menu items and the lines they control come back as they were left.
        Assert.Equal(!grid, f.gridToolStripMenuItem.Checked && f.lsMiddle.Visible);
        Assert.Equal(!borders, f.borderToolStripMenuItem.Checked && f.lblBottom.Visible);
        f.Close();
    }

    [Fact]
    public void LanguageSetsTheTextsFitsTheSignalWordAndIsSaved()
    {
        Afl.frmMain f = StartWithLabel(2);
        // Font size with the English text, recorded to show that Spanish shrinks it.
        float size = f.lblDanger.Font.Size;
        f.cboLanguage.SelectedItem = "Spanish";
        Assert.Equal("ADVERTENCIA", f.lblDanger.Text);
        Assert.StartsWith("Peligro", f.lblHeading.Text);
        Assert.True(f.lblDanger.Font.Size < size);
        // The shrunk signal word fits within the label's width.
        Assert.True(TextRenderer.MeasureText(f.lblDanger.Text, f.lblDanger.Font).Width <= f.lblDanger.Width);
        Afl.Properties.Settings.Default.Reload();
        Assert.Equal("Spanish", Afl.Properties.Settings.Default.defaultLanguage);
        f.Close();
    }
}
