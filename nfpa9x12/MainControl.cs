/*
 * Starts the module and keeps its per-user settings. Load runs a one-time settings upgrade, then
 * builds the control, its main form and its tables. The form is held in the static m_Form, which
 * setDefaultFont reuses, so font changes work only after Load has run. Each setter writes to
 * Settings.Default and then saves it, through SaveMono under Mono and Save otherwise. After the
 * base class fills a label, the label is sized to the fixed DieSize.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Drawing;
using System.IO;
using oblavia.nfpa9x12.Properties;

namespace oblavia.nfpa9x12
{
  public class MainControl : mcNfpa
  {
  #region public methods
  public static MainControl Load(string[] args)
    {
      string dbNew;

      // UpgradeRequired defaults to true, so this block runs on the first start with a fresh
      // settings store. The flag is cleared below even when the version does not match, so the
      // block does not run again.
      if (Settings.Default.UpgradeRequired)
      {
        if (System.Reflection.Assembly.GetEntryAssembly().GetName().Version.CompareTo(new Version(1, 6, 2, 2)) == 0)
        {
          // convert path
          dbNew = Settings.Default.Get1_5_1_3To1_5_5_3DbPath();
          // If the converted path points at no file, the old dbPath setting stays.
          if (File.Exists(dbNew))
          {
            Settings.Default.dbPath = dbNew;
          }
        }
        Settings.Default.UpgradeRequired = false;
        Settings.Default.SaveXPlat();
      }
      MainControl mc = new MainControl();
      m_Form = new frmMain(mc);
      m_Form.setFonts(mc.DefaultFont);
      m_Form.enablePics();
      mc.loadTables();
      return mc;
    }

    public MainControl() : base()
    {
      HasImages = true;
      m_ModName = Properties.Resources.modulename;
    }

    protected override void fillLabelData(nfpa label, Hashtable record)
    {
      base.fillLabelData(label, record);
      // This replaces any size the base fill set, so every label ends up 1200 by 900.
      label.Width = DieSize.Width;
      label.Height = DieSize.Height;
    }
    #endregion

    #region protected methods

    protected override void setDefaultFont(string fnt)
    {
      Settings.Default.defaultFont = fnt;
      if (MonoSupport.IsRunningOnMono)
      {
        Settings.Default.SaveMono();
      }
      else
      {
        Settings.Default.Save();
      }
      m_Form.setFonts(fnt);
    }

    protected override string getDefaultFont()
    {
      return Settings.Default.defaultFont;
    }

    protected override string getDbPath()
    {
      return Settings.Default.dbPath;
    }

    protected override void setDbPath(string pth)
    {
      Settings.Default.dbPath = pth;
      if (MonoSupport.IsRunningOnMono)
      {
        Settings.Default.SaveMono();
      }
      else
      {
        Settings.Default.Save();
      }
      // The path is saved before the connection opens, so it stays stored even if opening throws.
      openConnection(pth);
    }

    public override int XOffset
    {
      // The value is read from settings on each get, and it defaults to 0.
      get { return Settings.Default.xcalibrationoffset; }
      set
      {
        Settings.Default.xcalibrationoffset = value;
        if (MonoSupport.IsRunningOnMono)
        {
          Settings.Default.SaveMono();
        }
        else
        {
          Settings.Default.Save();
        }
      }
    }

    public override int YOffset
    {
      get { return Settings.Default.ycalibrationoffset; }
      set
      {
        Settings.Default.ycalibrationoffset = value;
        if (MonoSupport.IsRunningOnMono)
        {
          Settings.Default.SaveMono();
        }
        else
        {
          Settings.Default.Save();
        }
      }
    }

    protected override DatabasePathCollection DatabaseHistoryInternal
    {
      get { return Settings.Default.databaseHistory; }
      set { Settings.Default.databaseHistory = value; }
    }

    protected override ApplicationSettingsBase ModuleSettings
    {
      get { return Settings.Default; }
    }

    public override Size DieSize
    {
      get { return new Size(1200, 900); }
    }
    #endregion
  }
}
