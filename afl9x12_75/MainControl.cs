/*
 * Connects this label module to its saved user settings and builds the main form. Load runs a
 * one-time settings upgrade, then creates the control and its frmMain, stores the form in m_Form
 * and gives it the default font. Every setting accessor reads or writes Settings.Default. Each
 * setter except the database history saves at once, with SaveMono under Mono and Save otherwise.
 * Labels filled from a database record are forced to DieSize, 1280 by 880.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Reflection;
using oblavia.afl9x12_75.Properties;


namespace oblavia.afl9x12_75
{
    /// <summary>
    /// Communicate with the database and create labels. 
    /// </summary>
    public class MainControl : mcAfl
    {
        #region overrides
        public static MainControl Load(string[] args)
        {
            string dbPath;
            
            // UpgradeRequired defaults to true. Clearing and saving it below makes this block run
            // only once per user settings store.
            if (Settings.Default.UpgradeRequired)
            {
                if (Assembly.GetEntryAssembly().GetName().Version.CompareTo(new Version(1, 6, 2, 2)) == 0)
                {
                    dbPath = Settings.Default.Get1_5_1_3To1_5_5_3DbPath();
                    if (File.Exists(dbPath))
                    {
                        Settings.Default.dbPath = dbPath;
                    }
                }

                Settings.Default.UpgradeRequired = false;
                Settings.Default.SaveXPlat();
            }
            // The form's constructor needs the control, so the control is built first.
            MainControl mc = new MainControl();
            m_Form = new frmMain(mc);
            m_Form.setFonts(mc.DefaultFont);
            return mc;
        }

        /// <summary>
        /// fills label with data from database
        /// </summary>
        /// <param name="label">label</param>
        /// <param name="record">database record</param>
        protected override void fillLabelData(afl label, Hashtable record)
        {
            // The base fills the fields from the record. The size is then reset, so every filled
            // label has the die dimensions whatever the base set.
            base.fillLabelData(label, record);
            label.Width = DieSize.Width;
            label.Height = DieSize.Height;
        }
        
        public MainControl()
        {
            HasImages = false;
            m_ModName = Properties.Resources.modulename;
        }

        #region settings
        protected override string getDbPath()
        {
            return Settings.Default.dbPath;
        }

        protected override void setDbPath(string pth)
        {
            Settings.Default.dbPath = pth;

            if (MonoSupport.IsRunningOnMono) Settings.Default.SaveMono();
            else Settings.Default.Save();
            // The new path is saved before the connection is opened on it, so the choice is stored
            // even if opening fails.
            openConnection(pth);
        }

        protected override string getDefaultFont()
        {
            return Settings.Default.defaultFont;
        }

        /// <summary>
        /// Default language (e.g., ENGLISH, SPANISH).
        /// </summary>
        /// <returns></returns>
        public override string DefaultLanguage
        {
            get { return Settings.Default.defaultLanguage; }
        }

        protected override string setDefaultLanguage
        {
            set
            {
                Settings.Default.defaultLanguage = value;
				
                if (MonoSupport.IsRunningOnMono) Settings.Default.SaveMono();
                else Settings.Default.Save();
			}
        }

        protected override void setDefaultFont(string fnt)
        {
            Settings.Default.defaultFont = fnt;

            // The form's fonts change right away, before the setting is saved.
            m_Form.setFonts(fnt);

            if (MonoSupport.IsRunningOnMono) Settings.Default.SaveMono();
            else Settings.Default.Save();
        }

        /// <summary>
        /// X-axis print offset setting
        /// </summary>
        public override int XOffset
        {
            // frmMain reads this offset when printing a page.
            get { return Settings.Default.xcalibrationoffset; }
            set
            {
                Settings.Default.xcalibrationoffset = value;

                if (MonoSupport.IsRunningOnMono) Settings.Default.SaveMono();
                else Settings.Default.Save();
            }
        }

        /// <summary>
        /// Y-axis print offset setting
        /// </summary>
        public override int YOffset
        {
            get { return Settings.Default.ycalibrationoffset; }
            set
            {
                Settings.Default.ycalibrationoffset = value;

                if (MonoSupport.IsRunningOnMono) Settings.Default.SaveMono();
                else Settings.Default.Save();
            }
        }

        protected override DatabasePathCollection DatabaseHistoryInternal
        {
            get
            {
                return Settings.Default.databaseHistory;
            }
            set
            {
                Settings.Default.databaseHistory = value;
            }
        }

        protected override ApplicationSettingsBase ModuleSettings
        {
            get
            {
                return Settings.Default;
            }
        }
        #endregion

        // Required by IMainControl.DieSize
        public override Size DieSize
        {
            // 1280 by 880 is twice the 640 by 440 label panel on frmMain, which matches the 2x
            // scale applied by its DrawLabel.
            get { return new Size(1280, 880); }
        }
        #endregion
    }
}
