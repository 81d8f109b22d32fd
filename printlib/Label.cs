using System;
using System.Collections.Specialized;
using System.Drawing;

namespace oblavia
{
    /// <summary>
    /// A label's size in hundredths of an inch. The public fields of a label class are the columns
    /// of the database table named after it.
    /// </summary>
    public class Label
    {
        public long Id;

        public int Width { get; set; }

        public int Height { get; set; }

        public bool Landscape { get; set; }

        public Label(int width, int height, bool landscape)
        {
            Width = width;
            Height = height;
            Landscape = landscape;
        }
    }

    /// <summary>
    /// Arc-flash label. DangerLevel 1 is DANGER, 2 WARNING, 3 neither signal word nor symbol.
    /// </summary>
    public class afl : Label
    {
        public int DangerLevel = 1;
        public string Project = "", EquipmentId = "", Category = "", Rating = "", WorkingDistance = "",
            Boundary = "", Vac = "", VacShock = "", Condition = "", Limited = "", Restricted = "",
            PPECategory = "", PPE = "";
        public DateTime Assessed = DateTime.Today;

        public afl(int width, int height, bool landscape) : base(width, height, landscape) { }
    }

    /// <summary>
    /// NFPA chemical label. Specific holds the specific hazard codes separated by spaces, Images
    /// the symbol image files separated by '|'.
    /// </summary>
    public class nfpa : Label
    {
        public string Name = "", SignalWord = "", CAS = "", Specific = "", HealthHazards = "",
            OrganHazards = "", Comments = "", Images = "";
        public int Health, Fire, Reactivity;

        public nfpa(int width, int height, bool landscape) : base(width, height, landscape) { }
    }

    /// <summary>
    /// Recently opened database files, newest first, kept in the user settings.
    /// </summary>
    public class DatabasePathCollection : StringCollection { }

    public interface IMainControl
    {
        int XOffset { get; set; }

        int YOffset { get; set; }

        string ModuleName { get; }

        Size DieSize { get; }
    }

    public enum DisplayMode { FullLabel, SelectLabel, NewEntry, Edit }
}
