/*
 * Start-up tests. They cover the initial state of both programs, the settings upgrade from an
 * older version's user.config in a separately started Mono process, the recent database list, the
 * label font and the print offsets dialog. Each is checked against what Settings.Default holds
 * after a reload.
 */
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using oblavia;
using Xunit;
using Afl = oblavia.afl9x12_75;
using Nfpa = oblavia.nfpa9x12;

public class StartTests
{
    [Fact]
    public void AflStartsWithItsListsFromTheDatabase()
    {
        Afl.frmMain f = Helpers.StartAfl(Helpers.NewDatabase());
        // AFL opens in FullLabel mode with read-only editors and with lists filled from the new
        // database.
        Assert.Equal(DisplayMode.FullLabel, f.CurrentMode);
        Assert.True(f.txtEquipmentid.ReadOnly && !f.cmbVacShock.Visible && f.lblVacShock.Visible);
        Assert.Equal(9, f.listViewPPE.Items.Count);
        Assert.Equal(new object[] { "English", "Spanish" }, f.cboLanguage.Items.Cast<object>());
        Assert.Equal("English", f.cboLanguage.Text);
        Assert.StartsWith("Arc Flash", f.lblHeading.Text);
        f.Close();
    }

    [Fact]
    public void NfpaStartsTitledArrangedWithSymbolsAndLookupTables()
    {
        Nfpa.frmMain f = Helpers.StartNfpa(Helpers.NewDatabase());
        Assert.Equal("oblaVia.nfpa9x12", f.Text);
        // NFPA opens in SelectLabel mode with its lookup lists loaded and the symbols shown
        // instead of the comments.
        Assert.Equal(DisplayMode.SelectLabel, f.CurrentMode);
        Assert.Equal(new object[] { "DANGER", "WARNING" }, f.cboSignalWord.Items.Cast<object>());
        Assert.Equal(4, f.clbSpecific.Items.Count);
        Assert.True(f.pnlSymbols.Visible && !f.txtComments.Visible);
        // The layout shows that arrangeControls has run: the side column holding the Images button
        // sits right of panel1 and fits inside the client area.
        Assert.True(f.side.Left > f.panel1.Right && f.ClientSize.Width > f.side.Right && f.btnEditImages.Parent == f.side);
        f.Close();
    }

    /// <summary>
    /// Starts the program as the README does, in a home folder of its own, and stops it once
    /// Load has cleared the upgrade flag; gives its user.config.
    /// </summary>
    static string StartProgram(string home)
    {
        // The program runs under mono as its own process, so its settings upgrade happens as on a
        // real start.
        ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "afl9x12_75.exe")) { UseShellExecute = false };
        // HOME is redirected and XDG_DATA_HOME removed, so Mono keeps user.config under the new
        // home's .local/share, where the test plants the older file.
        start.EnvironmentVariables["HOME"] = home;
        start.EnvironmentVariables.Remove("XDG_DATA_HOME");
        using (Process program = Process.Start(start))
        {
            // Polls up to 150 times with 200 ms waits, about 30 seconds, before giving up.
            for (int i = 0; i < 150; i++, program.WaitForExit(200))
            {
                // Only a user.config under a folder whose name contains '_Url_' counts, which
                // leaves out the older file the test wrote.
                string config = Directory.GetFiles(home, "user.config", SearchOption.AllDirectories).FirstOrDefault(p => p.Contains("_Url_"));
                if (config != null && Regex.IsMatch(File.ReadAllText(config), "UpgradeRequired\"[^>]*>\\s*<value>False"))
                {
                    // The program is stopped as soon as its file records UpgradeRequired as False.
                    program.Kill();
                    return config;
                }
            }
        }
        throw new Xunit.Sdk.XunitException("the program did not clear its upgrade flag");
    }

    [Fact]
    public void UpgradeTakesTheOldDatabasePathOnceAndOnlyWhereItExists()
    {
        string home = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), db = Helpers.NewDatabase();
        // The version folders beside the one that Mono gives this version's user.config.
        string old = Directory.CreateDirectory(Path.Combine(home, ".local/share/afl9x12_75_evidencehere/1.5.5.3")).FullName + "/user.config";
        string oldSettings = "<configuration><userSettings><oblavia.afl9x12_75.Properties.Settings><setting name=\"dbPath\">"
            + "<value>{0}</value></setting></oblavia.afl9x12_75.Properties.Settings></userSettings></configuration>";
        File.WriteAllText(old, string.Format(oldSettings, db));
        string config = StartProgram(home);
        // The first start takes over the older dbPath.
        Assert.Contains("<value>" + db + "</value>", File.ReadAllText(config));
        // Settings still at their defaults are saved with their values, not empty.
        Assert.Contains("<value>Arial</value>", File.ReadAllText(config));

        // In the second round, the older file names a database that does not exist, and
        // UpgradeRequired is set back to True to force another upgrade.
        File.WriteAllText(old, string.Format(oldSettings, "/missing.db"));
        File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), "(UpgradeRequired\"[^>]*>\\s*<value>)False", "${1}True"));
        StartProgram(home);
        // The missing path is not taken, so dbPath keeps the database from the first round.
        Assert.Contains("<value>" + db + "</value>", File.ReadAllText(config));
    }

    [Fact]
    public void OpenedDatabasesAreRememberedAndReopenFromTheMenu()
    {
        string first = Helpers.NewDatabase(), second = Helpers.NewDatabase();
        Helpers.Sql(second, "INSERT INTO nfpa (Name) VALUES ('Second')");
        // The history is cleared so earlier tests leave no entries in it.
        Nfpa.Properties.Settings.Default.databaseHistory = null;
        Nfpa.frmMain f = Helpers.StartNfpa(first);
        f.mc.openDatabase(second);
        f.mc.openDatabase(first);
        f.fileMenu.ShowDropDown();
        // After opening second and then first, the menu item at index 1 reopens second.
        f.recentMenu.DropDownItems[1].PerformClick();
        f.fileMenu.HideDropDown();
        Nfpa.Properties.Settings.Default.Reload();
        // Reopening from the menu saves dbPath and moves second ahead of first in the history. The
        // list then shows second's only row.
        Assert.Equal(second, Nfpa.Properties.Settings.Default.dbPath);
        Assert.Equal(new[] { second, first }, Nfpa.Properties.Settings.Default.databaseHistory.Cast<string>());
        Assert.Equal("Second", ((DataRowView)f.lstLabels.Items[0])["name"]);
        f.Close();
    }

    [Fact]
    public void LabelFontIsSavedAndTheLabelFollows()
    {
        Afl.frmMain f = Helpers.StartAfl(Helpers.NewDatabase());
        // Setting DefaultFont saves it at once and changes the heading's font.
        f.mc.DefaultFont = "DejaVu Serif";
        Afl.Properties.Settings.Default.Reload();
        Assert.Equal("DejaVu Serif", Afl.Properties.Settings.Default.defaultFont);
        Assert.Equal(new Font("DejaVu Serif", 9).Name, f.lblHeading.Font.Name);
        // Set back so later tests see the default font.
        f.mc.DefaultFont = "Arial";
        f.Close();
    }

    [Fact]
    public void PrintOffsetsAreSetFromTheMenuAndSaved()
    {
        Nfpa.frmMain f = Helpers.StartNfpa(Helpers.NewDatabase());
        f.settingsMenu.ShowDropDown();
        // The second Settings menu item opens a dialog with two NumericUpDowns, x first and then
        // y.
        Helpers.Answer(() => f.settingsMenu.DropDownItems[1].PerformClick(), d =>
        {
            NumericUpDown[] xy = d.Controls[0].Controls.OfType<NumericUpDown>().ToArray();
            xy[0].Value = 12;
            // Negative offsets are accepted and saved.
            xy[1].Value = -7;
            ((Button)d.AcceptButton).PerformClick();
        });
        Nfpa.Properties.Settings.Default.Reload();
        Assert.Equal(12, Nfpa.Properties.Settings.Default.xcalibrationoffset);
        Assert.Equal(-7, Nfpa.Properties.Settings.Default.ycalibrationoffset);
        f.Close();
    }
}
