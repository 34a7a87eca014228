// Stand-in for the InShop data connector host (Quaretix.InShop.DataConnectors), the maker's, not to be had here:
// only the members the Pohoda connector uses; the configuration file is a Configuration written by XmlSerializer.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Quaretix.InShop.BasicInterfaces;
using Quaretix.InShop.DataConnectors.Configurations;
using Quaretix.InShop.DataConnectors.DataExchangeLayer.Exchange;
using Quaretix.InShop.DataConnectors.Relations;

namespace Quaretix.InShop.BasicInterfaces
{
    public interface IAbortableAction { }
}

namespace Quaretix.InShop.DataConnectors.Relations
{
    public interface IRelationDatabase { }
}

namespace Quaretix.InShop.DataConnectors.Log.File { }

namespace Quaretix.InShop.DataConnectors.DataExchangeLayer
{
    public enum Mode { }

    public class ExchangeEntityMapperAttribute : Attribute { }
}

namespace Quaretix.InShop.DataConnectors.DataExchangeLayer.Exchange
{
    public class ExchangeEntity
    {
        [XmlAttribute] public string Name { get; set; }
        public List<Transfer> Transfers { get; set; }

        public Transfer GetTransferByID(string id)
        {
            return Transfers.Find(transfer => transfer.ID == id);
        }
    }

    public class Transfer
    {
        [XmlAttribute] public string ID { get; set; }
        [XmlAttribute] public bool IsEnable { get; set; } = true;
        public List<Route> Routes { get; set; } = new List<Route>();

        public Route GetRouteByID(string id)
        {
            return Routes.Find(route => route.ID == id);
        }
    }

    public class Route
    {
        [XmlAttribute] public string ID { get; set; }
        [XmlAttribute] public bool IsEnable { get; set; } = true;
    }
}

namespace Quaretix.InShop.DataConnectors.Configurations
{
    public class Configuration
    {
        public Channels Channels { get; set; }
        [XmlAnyElement("Preferences")] public XmlElement Preferences { get; set; }
        public List<ExchangeEntity> ExchangeEntities { get; set; }

        public static Configuration Load(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return (Configuration)new XmlSerializer(typeof(Configuration)).Deserialize(stream);
            }
        }

        public void Save(string path)
        {
            using (FileStream stream = File.Create(path))
            {
                new XmlSerializer(typeof(Configuration)).Serialize(stream, this);
            }
        }

        public T GetPreferenceWraper<T>()
        {
            return (T)new XmlSerializer(typeof(T), new XmlRootAttribute("Preferences")).Deserialize(new XmlNodeReader(Preferences));
        }
    }

    public class Channels
    {
        public Channel Import { get; set; }
        public Channel Export { get; set; }
    }

    public class Channel
    {
        public Binding Binding { get; set; }
        public Locations Locations { get; set; }
    }

    public class Binding
    {
        [XmlAttribute] public string Address { get; set; }
        [XmlAttribute] public int Timeout { get; set; }
        public List<BindingItem> Parameters { get; set; }
        public List<BindingItem> Metadata { get; set; }

        public BindingItem GetParameterByIdentifier(string id)
        {
            return Parameters.Find(item => item.Name == id);
        }

        public BindingItem GetMetadata(string name)
        {
            return Metadata.Find(item => item.Name == name);
        }
    }

    public class BindingItem
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Value { get; set; }
    }

    public class Locations
    {
        [XmlAttribute] public string TemplateLocation { get; set; }
        [XmlAttribute] public string RequestLocation { get; set; }
        [XmlAttribute] public string SourceDataLocation { get; set; }
        [XmlAttribute] public string TargetDataLocation { get; set; }
    }
}

namespace Quaretix.InShop.DataConnectors.Configurations.Designer
{
    public class ValidResult : List<string> { }

    public abstract class BaseSetuper
    {
        private readonly string _configurationPath;

        protected BaseSetuper(string configurationPath)
        {
            _configurationPath = configurationPath;
            Configuration = Configuration.Load(configurationPath);
        }

        public Configuration Configuration { get; private set; }

        public Dictionary<string, string> DeliveryMethodsMapping { get; set; }

        public virtual ValidResult Valid()
        {
            return new ValidResult();
        }

        public abstract bool IsConnected();

        protected abstract void PrepareToSave();

        public void Save()
        {
            PrepareToSave();
            Configuration.Save(_configurationPath);
        }
    }
}

namespace Quaretix.InShop.DataConnectors
{
    public class DataStoreInfo { }

    // sekce podle radku, jak je napsan ("[Dirs]"), s hodnotami klic=hodnota
    public class IniFileHelper : Dictionary<string, NameValueCollection>
    {
        public void Load(string path)
        {
            NameValueCollection section = null;
            foreach (string line in File.ReadAllLines(path))
            {
                string text = line.Trim();
                int index = text.IndexOf('=');
                if (text.StartsWith("["))
                {
                    section = new NameValueCollection();
                    this[text] = section;
                }
                else if (section != null && index > 0)
                {
                    section[text.Substring(0, index).Trim()] = text.Substring(index + 1).Trim();
                }
            }
        }
    }

    public abstract class DataProvider
    {
        protected Configuration configuration;
        protected IRelationDatabase relationDatabase;

        protected DataProvider(Configuration configuration, IRelationDatabase relationDatabase)
        {
            this.configuration = configuration;
            this.relationDatabase = relationDatabase;
        }
    }

    public abstract class DataConnectorTransformator
    {
        protected Configuration configuration;
        protected IRelationDatabase relationDatabase;

        protected DataConnectorTransformator(Configuration configuration, IRelationDatabase relationDatabase)
        {
            this.configuration = configuration;
            this.relationDatabase = relationDatabase;
        }
    }

    public abstract class DataConnector
    {
        protected IRelationDatabase relationDatabase;
        protected bool useOrderPreferenceLastChangeDate;

        protected DataConnector(string configurationPath, DataStoreInfo dataStore, IRelationDatabase relationDatabase)
            : this(Configuration.Load(configurationPath), dataStore, relationDatabase) { }

        protected DataConnector(Configuration configuration, DataStoreInfo dataStore, IRelationDatabase relationDatabase, IAbortableAction abortableAction = null)
        {
            Configuration = configuration;
            this.relationDatabase = relationDatabase;
        }

        public Configuration Configuration { get; private set; }

        protected abstract DataProvider GetDataProvider();

        protected abstract IRelationDatabase GetRelationDatabase();

        protected abstract DataConnectorTransformator GetDataTransformator();

        protected virtual void BeforeExecuteImport(IEnumerable<ExchangeEntity> items) { }

        public void ExecuteImport()
        {
            BeforeExecuteImport(Configuration.ExchangeEntities);
            // hostitel pres ne cte a prevadi data; zaskok nema co prenest
            GetDataProvider();
            GetDataTransformator();
        }
    }
}
