/*
 * Backs the Pohoda setup: the constructor loads the application path, timeout, user, password and
 * database file from the export channel binding into properties, which the caller then edits.
 * PrepareToSave writes those values back into both the import and export bindings, together with
 * the template, request and data locations. Valid gathers messages about a missing home currency,
 * application path, product import value and carrier mapping. IsConnected checks only the base
 * validation and the application path. Static helpers find Pohoda's working directories through
 * the PhDir.ini file beside the application executable.
 */
using System;
using Quaretix.InShop.DataConnectors;
using Quaretix.InShop.DataConnectors.Configurations.Designer;
using Quaretix.InShop.DataConnectors.DataExchangeLayer;
using System.IO;
using System.Text.RegularExpressions;

namespace Quaretix.InShop.PohodaConnectors
{
    public class PohodaSetuper : BaseSetuper
    {
        #region declaration
        /// <summary>
        /// Read once in the constructor; Valid reads its settings through PreferenceWraper.
        /// </summary>
        private PohodaPreferenceWraper _preferenceWraper;
        private string _appPath;
        private string _user;
        private string _password;
        private int _timeout;
        private string _dataFile;
        #endregion

        #region Constructor
        public PohodaSetuper(string configurationPath)
            : base(configurationPath)
        {
            // Only the export binding is read here. PrepareToSave later copies these values to
            // both channels, so an import binding that held other values is overwritten on save.
            Timeout = Configuration.Channels.Export.Binding.Timeout;
            AppPath = Configuration.Channels.Export.Binding.Address;
            User = Configuration.Channels.Export.Binding.GetParameterByIdentifier("user").Value;
            Password = Configuration.Channels.Export.Binding.GetParameterByIdentifier("password").Value;
            DataFile = Configuration.Channels.Export.Binding.GetMetadata("database").Value;

            _preferenceWraper = Configuration.GetPreferenceWraper<PohodaPreferenceWraper>();
        }
        #endregion

        #region Public properties
        public string AppPath
        {
            get
            {
                return _appPath;
            }
            set
            {
                _appPath = value;
            }
        }

        public string User
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        public string DataFile
        {
            get
            {
                return _dataFile;
            }
            set
            {
                _dataFile = value;
            }
        }

        public int Timeout
        {
            get
            {
                return _timeout;
            }
            set
            {
                _timeout = value;
            }
        }

        public PohodaPreferenceWraper PreferenceWraper
        {
            get
            {
                return _preferenceWraper;
            }
        }

        #endregion

        #region Static members
        /// <summary>
        /// Resolves a named directory from the [Dirs] section of PhDir.ini in the application's
        /// folder. A key named after the directory wins. If that key is empty, the All key joined
        /// with the directory name is used instead. Example: with no Data key and All =
        /// "D:\Pohoda", GetDataPath returns D:\Pohoda\Data.
        /// </summary>
        public static String GetDirectoryPath(String appPath, String directory)
        {
            if (String.IsNullOrEmpty(appPath)) throw new ArgumentNullException("Není nastavena cesta k aplikaci Pohoda.");
            // The executable must exist because its folder is where PhDir.ini is looked up.
            if (!File.Exists(appPath)) throw new FileNotFoundException(String.Format("Aplikace {0} nebyla nelezena.", appPath));

            // nacteni ini souboru pro nalezeni cesty k adresari
            FileInfo fi = new FileInfo(appPath);
            string ini = Path.Combine(fi.DirectoryName, "PhDir.ini");

            IniFileHelper helper = new IniFileHelper();
            helper.Load(ini);

            string path = helper["[Dirs]"][directory];
            if (String.IsNullOrEmpty(path))
            {
                string all = helper["[Dirs]"]["All"];
                if (!String.IsNullOrEmpty(all))
                {
                    // Removes one leading and one trailing double quote, since ini values may be
                    // quoted; quotes inside the value stay.
                    all = Regex.Replace(all, "^\"|\"$", "");
                    return  Path.Combine(all, directory);
                }
            }
            path = Regex.Replace(path, "^\"|\"$", "");
            return path;
        }

        public static string GetDataPath(string appPath)
        {
            return GetDirectoryPath(appPath, "Data");
        }

        /// <summary>
        /// In server mode no directory is looked up and no ini file is read; an empty string is
        /// returned.
        /// </summary>
        public static string GetLogPath(string appPath, bool IsServer = false)
        {
            if (!IsServer)
                return GetDirectoryPath(appPath, "Log");
            else
                return "";
        }
        #endregion

        #region Members BaseSetuper
        /// <summary>
        /// Starts from the base validation and adds one message per failed check, so an empty
        /// result means the settings pass.
        /// </summary>
        public override ValidResult Valid()
        {
            ValidResult result = base.Valid();

            if (String.IsNullOrEmpty(PreferenceWraper.ExternalHomeCurrency))
            {
                result.Add("Není nastavena domácí měna.");
            }

            if (String.IsNullOrEmpty(AppPath))
            {
                result.Add("Není nastavena cesta k aplikaci Pohoda.");
            }
            else if (!File.Exists(AppPath))
            {
                result.Add(String.Format("Aplikace Pohoda nebyla na zadané cestě {0} nalezena.", AppPath));
            }

            // Request type All needs no filter value; any other type requires
            // ProductImportRequestValue.
            if (PreferenceWraper.ProductImportRequestType != ProductImportRequestType.All && String.IsNullOrEmpty(PreferenceWraper.ProductImportRequestValue))
            {
                result.Add("Není nastavena volba pro způsob načtení zboží z Pohody při importu do InShopu.");
            }

            // The carrier mapping is required only when carriers are exported.
            if (PreferenceWraper.ExportCarrierToEs)
            {
                if (DeliveryMethodsMapping == null || DeliveryMethodsMapping.Count == 0)
                {
                    result.Add("Není nastaveno mapování dopravců mezi Pohodou a InShopem.");
                }                
            }

            return result;
        }

        /// <summary>
        /// Uses base.Valid rather than this class's Valid, so the currency, product import and
        /// carrier checks do not affect the result.
        /// </summary>
        public override bool IsConnected()
        {
            ValidResult result = base.Valid();

            if (String.IsNullOrEmpty(AppPath)) result.Add("Není nastavena cesta k aplikaci Pohoda.");
            // File.Exists returns false for a null or empty path, so a missing path also fails
            // here on its own.
            if (!File.Exists(AppPath)) result.Add(String.Format("Aplikace Pohoda nebyla na zadané cestě {0} nalezena.", AppPath));

            return result.Count == 0;
        }

        protected override void PrepareToSave()
        {
            // A timeout below 1, such as 0 or -5, becomes 10 before it is written to both
            // bindings.
            if (Timeout < 1) Timeout = 10;

            Configuration.Channels.Import.Binding.Address = AppPath;
            Configuration.Channels.Export.Binding.Address = AppPath;

            Configuration.Channels.Import.Binding.Timeout = Timeout;
            Configuration.Channels.Export.Binding.Timeout = Timeout;

            // Each channel points its ini parameter at PohodaIniFile.ini inside its own template
            // folder.
            Configuration.Channels.Import.Binding.GetParameterByIdentifier("ini").Value = Path.Combine(Configuration.Channels.Import.Locations.TemplateLocation, "PohodaIniFile.ini");
            Configuration.Channels.Export.Binding.GetParameterByIdentifier("ini").Value = Path.Combine(Configuration.Channels.Export.Locations.TemplateLocation, "PohodaIniFile.ini");

            Configuration.Channels.Import.Binding.GetParameterByIdentifier("user").Value = User;
            Configuration.Channels.Export.Binding.GetParameterByIdentifier("user").Value = User;

            Configuration.Channels.Import.Binding.GetParameterByIdentifier("password").Value = Password;
            Configuration.Channels.Export.Binding.GetParameterByIdentifier("password").Value = Password;

            Configuration.Channels.Import.Binding.GetMetadata("database").Value = DataFile;
            Configuration.Channels.Export.Binding.GetMetadata("database").Value = DataFile;

            // The two channels use the folders in mirror image. Import takes input_dir from
            // RequestLocation and response_dir from SourceDataLocation. Export uses
            // TargetDataLocation as input_dir and its RequestLocation as response_dir.
            Configuration.Channels.Import.Binding.GetMetadata("input_dir").Value = Configuration.Channels.Import.Locations.RequestLocation;
            Configuration.Channels.Import.Binding.GetMetadata("response_dir").Value = Configuration.Channels.Import.Locations.SourceDataLocation;

            Configuration.Channels.Export.Binding.GetMetadata("input_dir").Value = Configuration.Channels.Export.Locations.TargetDataLocation;
            Configuration.Channels.Export.Binding.GetMetadata("response_dir").Value = Configuration.Channels.Export.Locations.RequestLocation;
        }
        #endregion
    }
}
