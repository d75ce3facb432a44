using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

namespace IXDELOR
{
    /// <summary>
    /// Настройки программы. Хранятся в xml-файле в папке данных приложения пользователя.
    /// </summary>
    public class Preferences
    {
        private static string FileName => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "IXDELOR", "preferences.xml");

        /// <summary>
        /// Код местоположения (колонка в suppliers, суффикс code_); "-" - ещё не выбрано
        /// </summary>
        public string Location { get; set; } = "-";

        public string CultureName { get; set; } = "ru-RU";

        [XmlIgnore]
        public CultureInfo Culture => CultureInfo.GetCultureInfo(CultureName);

        /// <summary>
        /// Файл пользовательской БД
        /// </summary>
        public string UserDBFile { get; set; } = Path.Combine(DAL.resourcesFolder, "userdb.xml");

        public bool UseDWGUnits { get; set; } = true;

        /// <summary>
        /// Округление длины полилинии: 0..15 знаков, -1 - вверх до целого, -2 - по LUPREC
        /// </summary>
        public int RoundingMode { get; set; } = 2;

        /// <summary>
        /// Округление длины проводника (те же значения, что у RoundingMode)
        /// </summary>
        public int ConductorRoundingMode { get; set; } = -1;

        /// <summary>
        /// Добавочный процент длины нового проводника
        /// </summary>
        public double AdditionalPercent { get; set; } = 2;

        public string ServerFileName { get; set; } = "database.zip";

        public static Preferences Open()
        {
            try
            {
                using (FileStream stream = File.OpenRead(FileName))
                    return (Preferences)new XmlSerializer(typeof(Preferences)).Deserialize(stream);
            }
            catch
            {
                return new Preferences();
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            using (FileStream stream = File.Create(FileName))
                new XmlSerializer(typeof(Preferences)).Serialize(stream, this);
        }
    }
}
