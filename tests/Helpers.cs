/*
 * Helpers for tests that run both label programs inside the test process. Each test gets its own
 * SQLite file built from labels.sql, and raw SQL reads and writes go straight to that file. The
 * start methods pin the programs' saved settings before loading the main form. Answer handles
 * modal dialogs that would otherwise block a test, and PrintedBox measures where matching pixels
 * land on a preview page.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;
using Afl = oblavia.afl9x12_75;
using Nfpa = oblavia.nfpa9x12;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Helpers
{
    /// <summary>
    /// A new database made from the SQL file, as the README makes one.
    /// </summary>
    public static string NewDatabase()
    {
        // A GUID name keeps every test's database apart in the temp folder.
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        using (SqliteConnection c = new SqliteConnection("Data Source=" + path))
        {
            c.Open();
            // The whole SQL file runs as one command on the new database.
            new SqliteCommand(File.ReadAllText("labels.sql"), c).ExecuteNonQuery();
        }
        return path;
    }

    public static void Sql(string db, string sql)
    {
        using (SqliteConnection c = new SqliteConnection("Data Source=" + db))
        {
            c.Open();
            new SqliteCommand(sql, c).ExecuteNonQuery();
        }
    }

    public static object Scalar(string db, string sql)
    {
        using (SqliteConnection c = new SqliteConnection("Data Source=" + db))
        {
            c.Open();
            // ExecuteScalar returns SQLite integers as long, which is why tests compare counts
            // with 0L.
            return new SqliteCommand(sql, c).ExecuteScalar();
        }
    }

    /// <summary>
    /// Starts the AFL program in this process on the database, its window shown.
    /// </summary>
    public static Afl.frmMain StartAfl(string db)
    {
        Afl.Properties.Settings s = Afl.Properties.Settings.Default;
        // UpgradeRequired is cleared so no older settings are taken over at Load. The offsets are
        // zeroed so printed positions start from a known origin.
        s.UpgradeRequired = false;
        s.dbPath = db;
        s.defaultLanguage = "English";
        s.xcalibrationoffset = s.ycalibrationoffset = 0;
        Afl.MainControl.Load(new string[0]);
        // The form must be shown, because a control's Visible property reports false while its
        // parent is hidden.
        Afl.MainControl.m_Form.Show();
        return (Afl.frmMain)Afl.MainControl.m_Form;
    }

    public static Nfpa.frmMain StartNfpa(string db)
    {
        Nfpa.Properties.Settings s = Nfpa.Properties.Settings.Default;
        s.UpgradeRequired = false;
        s.dbPath = db;
        s.xcalibrationoffset = s.ycalibrationoffset = 0;
        Nfpa.MainControl.Load(new string[0]);
        Nfpa.MainControl.m_Form.Show();
        return (Nfpa.frmMain)Nfpa.MainControl.m_Form;
    }

    /// <summary>
    /// Runs action; the modal dialog that it opens is handed to answer, which must close it.
    /// </summary>
    public static void Answer(Action action, Action<Form> answer)
    {
        bool seen = false;
        // A WinForms timer ticks on the message loop, which the modal dialog keeps running, so the
        // tick fires while action is still blocked inside ShowDialog.
        Timer timer = new Timer { Interval = 100 };
        timer.Tick += delegate
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
            if (dialog == null) return;
            // Stopped before answer runs, so the dialog is handled only once.
            timer.Stop();
            seen = true;
            answer(dialog);
        };
        timer.Start();
        action();
        timer.Stop();
        // If no modal form appeared, the test fails here instead of passing unnoticed.
        Assert.True(seen, "no dialog was shown");
    }

    /// <summary>
    /// Prints the document into a preview page and gives the box around its pixels that match,
    /// in hundredths of an inch.
    /// </summary>
    public static Rectangle PrintedBox(PrintDocument doc, Func<Color, bool> match)
    {
        // A preview controller renders the page to an image instead of sending it to a printer.
        doc.PrintController = new PreviewPrintController();
        doc.Print();
        Bitmap page = (Bitmap)((PreviewPrintController)doc.PrintController).GetPreviewPageInfo()[0].Image;
        int left = int.MaxValue, top = int.MaxValue, right = -1, bottom = -1;
        // Only every second pixel in each direction is tested, so edges are known to within about
        // two pixels.
        for (int x = 0; x < page.Width; x += 2)
            for (int y = 0; y < page.Height; y += 2)
                if (match(page.GetPixel(x, y)))
                {
                    left = Math.Min(left, x); top = Math.Min(top, y);
                    right = Math.Max(right, x); bottom = Math.Max(bottom, y);
                }
        // Hundredths of an inch per pixel, from the paper width. For example, an 880-wide paper
        // rendered 1760 pixels wide gives 0.5.
        float unit = (float)doc.DefaultPageSettings.PaperSize.Width / page.Width;
        // Returns Empty when nothing matched, because right is still -1. Right and bottom are the
        // last matching sample, not one past it.
        return right < 0 ? Rectangle.Empty : Rectangle.Round(RectangleF.FromLTRB(left * unit, top * unit, right * unit, bottom * unit));
    }

    public static bool Red(Color c) { return c.R > 200 && c.G < 80 && c.B < 80; }

    /// <summary>
    /// A &gt; 0 stops fully transparent pixels from counting as dark, whatever their colour values.
    /// </summary>
    public static bool Dark(Color c) { return c.A > 0 && c.R < 100 && c.G < 100 && c.B < 100; }
}
