// Example: does the host's part on a configuration file. Usage: example <configuration file> [path to Pohoda.exe]
using System;
using Quaretix.InShop.DataConnectors;
using Quaretix.InShop.DataConnectors.DataExchangeLayer.Exchange;
using Quaretix.InShop.PohodaConnectors;

// The first argument is required; without it, args[0] throws before anything else runs.
PohodaSetuper setuper = new PohodaSetuper(args[0]);
if (args.Length > 1) setuper.AppPath = args[1];

// Validation messages are only printed, and saving and import go ahead regardless of them.
foreach (string message in setuper.Valid())
{
    Console.WriteLine(message);
}

bool connected = setuper.IsConnected();
Console.WriteLine("Připojeno: " + connected);
// Folders are read only when connected, because the tests expect GetDataPath to throw when
// Pohoda.exe is missing.
if (connected)
{
    Console.WriteLine("Adresář dat: " + PohodaSetuper.GetDataPath(setuper.AppPath));
    Console.WriteLine("Adresář logů: " + PohodaSetuper.GetLogPath(setuper.AppPath));
}
// Writes the settings back over the same file that was given as input.
setuper.Save();
Console.WriteLine("Nastavení uloženo do " + args[0]);

// The connector reloads the file just saved and is given no relation database.
PohodaConnector connector = new PohodaConnector(args[0], null, new DataStoreInfo());
connector.ExecuteImport();
foreach (ExchangeEntity entity in connector.Configuration.ExchangeEntities)
{
    foreach (Transfer transfer in entity.Transfers)
    {
        Console.WriteLine(entity.Name + "/" + transfer.ID + " IsEnable=" + transfer.IsEnable);
        foreach (Route route in transfer.Routes)
        {
            Console.WriteLine(entity.Name + "/" + transfer.ID + "/" + route.ID + " IsEnable=" + route.IsEnable);
        }
    }
}
