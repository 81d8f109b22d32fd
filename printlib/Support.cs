using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using Svg;

namespace oblavia
{
    public static class MonoSupport
    {
        public static bool IsRunningOnMono
        {
            get { return Type.GetType("Mono.Runtime") != null; }
        }

        /// <summary>
        /// Share of the page height by which a label turned onto the page is moved under Mono:
        /// Mono 6.8 draws shapes and images in hundredths of an inch as the page bounds are given,
        /// so the whole height (tried with the cups-pdf printer).
        /// </summary>
        public static float TranslateCorrection
        {
            get { return 1f; }
        }

        /// <summary>
        /// Chooses the printer that was used last, if it is still installed.
        /// </summary>
        public static void AssignPreferredPrinter(PrinterSettings settings, string printer)
        {
            if (PrinterSettings.InstalledPrinters.Cast<string>().Contains(printer))
            {
                settings.PrinterName = printer;
            }
        }
    }

    public static class Extensions
    {
        private static readonly ConditionalWeakTable<Graphics, StrongBox<float>> translateFactors =
            new ConditionalWeakTable<Graphics, StrongBox<float>>();

        /// <summary>
        /// Mono's printer graphics draws text at 1 / 0.72 of its place and size (points taken for
        /// hundredths of an inch); DrawText on this graphics scales both by factor to make up for it.
        /// </summary>
        public static void SetTranslateFactor(this Graphics g, float factor)
        {
            translateFactors.Remove(g);
            translateFactors.Add(g, new StrongBox<float>(factor));
        }

        /// <summary>
        /// DrawString in a rectangle, scaled by the graphics' translate factor where one is set;
        /// then the text is not clipped, since Mono clips at the unscaled rectangle.
        /// </summary>
        public static void DrawText(this Graphics g, string text, Font font, Brush brush, RectangleF r, StringFormat format)
        {
            StrongBox<float> f;
            if (translateFactors.TryGetValue(g, out f))
            {
                r = new RectangleF(r.X * f.Value, r.Y * f.Value, r.Width * f.Value, r.Height * f.Value);
                font = new Font(font.FontFamily, font.Size * f.Value, font.Style, font.Unit);
                format.FormatFlags |= StringFormatFlags.NoClip;
            }
            g.DrawString(text, font, brush, r, format);
        }

        /// <summary>
        /// Saves the user settings under Mono, whose Save writes a setting that still holds its
        /// default value as an empty value: each one is set to its value first.
        /// </summary>
        public static void SaveMono(this ApplicationSettingsBase settings)
        {
            foreach (SettingsProperty p in settings.Properties)
            {
                settings[p.Name] = settings[p.Name];
            }
            settings.Save();
        }

        public static void SaveXPlat(this ApplicationSettingsBase settings)
        {
            if (MonoSupport.IsRunningOnMono) settings.SaveMono();
            else settings.Save();
        }

        /// <summary>
        /// The dbPath that the newest of the releases 1.5.1.3 to 1.5.5.3 kept in its user.config, in
        /// the version folder beside this version's; an empty string where there is none.
        /// </summary>
        public static string Get1_5_1_3To1_5_5_3DbPath(this ApplicationSettingsBase settings)
        {
            DirectoryInfo versions = new FileInfo(ConfigurationManager.OpenExeConfiguration(
                ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath).Directory.Parent;
            Version v = null;
            string file = versions.Exists ? versions.GetDirectories()
                .Where(d => Version.TryParse(d.Name, out v) && v >= new Version(1, 5, 1, 3) && v <= new Version(1, 5, 5, 3))
                .OrderBy(d => Version.Parse(d.Name)).Select(d => Path.Combine(d.FullName, "user.config"))
                .LastOrDefault(File.Exists) : null;
            if (file == null) return "";
            XmlDocument config = new XmlDocument();
            config.Load(file);
            XmlNode value = config.SelectSingleNode("//userSettings/*/setting[@name='dbPath']/value");
            return value == null ? "" : value.InnerText;
        }
    }

    /// <summary>
    /// An SVG drawing; it turns into a bitmap of its own size where an Image is wanted.
    /// </summary>
    public class SvgImage
    {
        private readonly SvgDocument document;

        public SvgImage(byte[] svg)
        {
            using (MemoryStream stream = new MemoryStream(svg))
            {
                document = SvgDocument.Open<SvgDocument>(stream);
            }
        }

        public static implicit operator Image(SvgImage svg)
        {
            return svg.document.Draw();
        }
    }
}

namespace oblavia.Properties
{
    public static class Resources
    {
        public static byte[] Danger_white_svg
        {
            get
            {
                using (Stream s = typeof(Resources).Assembly.GetManifestResourceStream("Danger_white.svg"))
                using (MemoryStream m = new MemoryStream())
                {
                    s.CopyTo(m);
                    return m.ToArray();
                }
            }
        }
    }
}
