/*
 * Checks the Pohoda setup and connector against a copy of the delivered PohodaConfiguration.xml,
 * and each test works in its own temporary folder that holds an empty Pohoda.exe and a PhDir.ini.
 * Prepare has to run before PohodaSetuper or PohodaConnector is given the file path. The tests
 * cover saving and rereading the channel settings, the order of validation messages, the folders
 * read from PhDir.ini, and how an import switches transfers and routes.
 */
using System;
using System.IO;
using Quaretix.InShop.DataConnectors;
using Quaretix.InShop.DataConnectors.Configurations;
using Quaretix.InShop.DataConnectors.DataExchangeLayer.Exchange;
using Quaretix.InShop.PohodaConnectors;
using Xunit;

public class PohodaConnectorTests
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so every test gets a fresh folder under the
    /// temp path, named with a GUID.
    /// </summary>
    private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

    // kopie dodane konfigurace, prazdna Pohoda.exe a PhDir.ini v docasnem adresari
    private string Prepare(string phDir = "[Dirs]")
    {
        // An empty file is enough, because the tests only need a file to exist at AppPath, not to
        // run it.
        File.WriteAllText(Path.Combine(_folder, "Pohoda.exe"), "");
        File.WriteAllText(Path.Combine(_folder, "PhDir.ini"), phDir);
        string path = Path.Combine(_folder, "PohodaConfiguration.xml");
        // Overwrite is true, so a second Prepare in the same test restores the delivered file.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "PohodaConfiguration.xml"), path, true);
        return path;
    }

    [Fact]
    public void SaveWritesBothChannelsAndSetuperReadsThemBack()
    {
        string path = Prepare();
        string app = Path.Combine(_folder, "Pohoda.exe");
        PohodaSetuper setuper = new PohodaSetuper(path);
        (setuper.AppPath, setuper.User, setuper.Password, setuper.DataFile, setuper.Timeout) = (app, "admin", "heslo", "Stw.mdb", 0);
        setuper.Save();

        Channels saved = Configuration.Load(path).Channels;
        // Both channels must carry the same address, credentials and data file, and the ini
        // parameter is expected inside that channel's TemplateLocation.
        foreach (Channel channel in new[] { saved.Import, saved.Export })
        {
            Binding binding = channel.Binding;
            Assert.Equal((app, 10, Path.Combine(channel.Locations.TemplateLocation, "PohodaIniFile.ini"), "admin", "heslo", "Stw.mdb"),
                (binding.Address, binding.Timeout, binding.GetParameterByIdentifier("ini").Value, binding.GetParameterByIdentifier("user").Value, binding.GetParameterByIdentifier("password").Value, binding.GetMetadata("database").Value));
        }
        // Import must have input_dir equal to RequestLocation and response_dir equal to
        // SourceDataLocation; export must have input_dir equal to TargetDataLocation and
        // response_dir equal to RequestLocation.
        Assert.Equal((saved.Import.Locations.RequestLocation, saved.Import.Locations.SourceDataLocation, saved.Export.Locations.TargetDataLocation, saved.Export.Locations.RequestLocation),
            (saved.Import.Binding.GetMetadata("input_dir").Value, saved.Import.Binding.GetMetadata("response_dir").Value, saved.Export.Binding.GetMetadata("input_dir").Value, saved.Export.Binding.GetMetadata("response_dir").Value));

        // A fresh setuper over the saved file must read every value back, count the existing
        // Pohoda.exe as connected, and report no problem.
        PohodaSetuper reopened = new PohodaSetuper(path);
        Assert.Equal((app, "admin", "heslo", "Stw.mdb", 10), (reopened.AppPath, reopened.User, reopened.Password, reopened.DataFile, reopened.Timeout));
        Assert.True(reopened.IsConnected());
        Assert.Empty(reopened.Valid());
    }

    [Fact]
    public void ValidListsEveryMissingSetting()
    {
        PohodaSetuper setuper = new PohodaSetuper(Prepare());
        setuper.PreferenceWraper.ExternalHomeCurrency = "";
        setuper.PreferenceWraper.ProductImportRequestType = ProductImportRequestType.Store;
        setuper.PreferenceWraper.ExportCarrierToEs = true;
        // Equal compares the sequences in order, so the messages must come in this order: home
        // currency, application path, product import option (Store needs a request value), and
        // carrier mapping (asked for by ExportCarrierToEs).
        Assert.Equal(new[] { "Není nastavena domácí měna.", "Není nastavena cesta k aplikaci Pohoda.", "Není nastavena volba pro způsob načtení zboží z Pohody při importu do InShopu.", "Není nastaveno mapování dopravců mezi Pohodou a InShopem." }, setuper.Valid());

        setuper = new PohodaSetuper(Prepare());
        setuper.AppPath = Path.Combine(_folder, "chybi.exe");
        // Once a path is given but the file is missing, only the not-found message remains, so the
        // rest of the delivered file must already be valid.
        Assert.Equal(new[] { "Aplikace Pohoda nebyla na zadané cestě " + setuper.AppPath + " nalezena." }, setuper.Valid());
        Assert.False(setuper.IsConnected());
    }

    [Fact]
    public void FoldersComeFromPhDirIni()
    {
        // The leading ; line comes before any section, and the values are quoted in the ini but
        // expected back without quotes.
        Prepare("; PhDir.ini\n[Dirs]\nData=\"D:/Pohoda/Data\"\nAll=\"D:/Pohoda\"\n");
        string app = Path.Combine(_folder, "Pohoda.exe");
        Assert.Equal("D:/Pohoda/Data", PohodaSetuper.GetDataPath(app));
        // The log folder is expected to be the All folder with Log appended; when the extra
        // argument is true, an empty string is expected instead.
        Assert.Equal(Path.Combine("D:/Pohoda", "Log"), PohodaSetuper.GetLogPath(app));
        Assert.Equal("", PohodaSetuper.GetLogPath(app, true));
        // An empty path must fail with ArgumentNullException and a missing exe with
        // FileNotFoundException, so callers have to check the path first.
        Assert.Throws<ArgumentNullException>(() => PohodaSetuper.GetDataPath(""));
        Assert.Throws<FileNotFoundException>(() => PohodaSetuper.GetDataPath(Path.Combine(_folder, "chybi.exe")));
    }

    [Fact]
    public void ImportWithStorageTreeAsLevelsEnablesRouteAndDisablesTransfer()
    {
        string path = Prepare();
        // Flips the preference in the XML text; if the delivered file writes the element any other
        // way, Replace changes nothing and the asserts below fail.
        File.WriteAllText(path, File.ReadAllText(path).Replace("<UseStorageTreeAsLevels>false<", "<UseStorageTreeAsLevels>true<"));
        PohodaConnector connector = new PohodaConnector(path, null, new DataStoreInfo());
        connector.ExecuteImport();

        // Only the first exchange entity is checked, so it must hold both the Product and the
        // Levels transfers.
        ExchangeEntity entity = connector.Configuration.ExchangeEntities[0];
        Assert.True(entity.GetTransferByID("Product").GetRouteByID("Levels").IsEnable);
        Assert.False(entity.GetTransferByID("Levels").IsEnable);
    }
}
