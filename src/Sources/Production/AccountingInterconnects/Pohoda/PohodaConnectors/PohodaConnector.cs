/*
 * Connects the data exchange framework to Pohoda. The base DataConnector runs the exchange and
 * calls the overrides here to get a Pohoda data provider and a Pohoda transformator. Both are
 * built from the same configuration and relation database. The three Mode properties carry the
 * mapper attribute and hold per-entity modes. Before an import runs, BeforeExecuteImport reads the
 * Pohoda preferences and chooses which transfer supplies product levels.
 */
using System.Collections.Generic;
using Quaretix.InShop.DataConnectors;
using Quaretix.InShop.DataConnectors.DataExchangeLayer.Exchange;
using Quaretix.InShop.DataConnectors.DataExchangeLayer;
using Quaretix.InShop.DataConnectors.Log.File;
using Quaretix.InShop.DataConnectors.Relations;
using Quaretix.InShop.DataConnectors.Configurations;
using Quaretix.InShop.BasicInterfaces;

namespace Quaretix.InShop.PohodaConnectors
{
    public sealed class PohodaConnector : DataConnector
    {
        #region declaration
        private Mode _listAccountingUnit;
        private Mode _conversion;
        private Mode _importCodebooks;
        #endregion


        public PohodaConnector(string configurationPath, IRelationDatabase relationDatabase, DataStoreInfo dataStore)
            : base(configurationPath, dataStore, relationDatabase)
        {

            // Only the path-based constructor sets this flag. The two configuration-based
            // constructors leave it at whatever the base class sets.
            useOrderPreferenceLastChangeDate = true;            
        }

        public PohodaConnector(Configuration configuration, IRelationDatabase relationDatabase, DataStoreInfo dataStore)
            : base(configuration, dataStore, relationDatabase) { }

        public PohodaConnector(Configuration configuration, IRelationDatabase relationDatabase, DataStoreInfo dataStore, IAbortableAction abortableAction)
            : base(configuration, dataStore, relationDatabase, abortableAction) { }


        #region Properties

        /// <summary>
        /// The attribute marks the property for the exchange entity mapper. The three Mode
        /// properties differ only in which field they back.
        /// </summary>
        [ExchangeEntityMapperAttribute]
        public Mode ListAccountingUnit
        {
            get
            {
                return _listAccountingUnit;
            }
            set
            {
                _listAccountingUnit = value;
            }
        }

        [ExchangeEntityMapperAttribute]
        public Mode ImportCodebooks
        {
            get
            {
                return _importCodebooks;
            }
            set
            {
                _importCodebooks = value;
            }
        }

        [ExchangeEntityMapperAttribute]
        public Mode Conversion
        {
            get
            {
                return _conversion;
            }
            set
            {
                _conversion = value;
            }
        }

        #endregion


        /// <summary>
        /// The provider and the transformator share the configuration and the database returned by
        /// GetRelationDatabase, so overriding that method changes both.
        /// </summary>
        protected override DataProvider GetDataProvider()
        {            
            return new PohodaDataProvider(Configuration, GetRelationDatabase());
        }

        /// <summary>
        /// Returns the base class's relationDatabase field, which every constructor passes to the
        /// base.
        /// </summary>
        protected override IRelationDatabase GetRelationDatabase()
        {
            return relationDatabase;
        }

        protected override DataConnectorTransformator GetDataTransformator()
        {
            return new PohodaDataTransformator(Configuration, GetRelationDatabase());
        }

        /// <summary>
        /// Visits every exchange entity, but changes only the one named ImportProduct.
        /// </summary>
        protected override void BeforeExecuteImport(IEnumerable<ExchangeEntity> items)
        {
            PohodaPreferenceWraper wraper = Configuration.GetPreferenceWraper<PohodaPreferenceWraper>();

            foreach (ExchangeEntity item in items)
            {
                if (item.Name == "ImportProduct")
                {
                    // The two switches are always set opposite to each other. With
                    // UseStorageTreeAsLevels true, the Levels route of the Product transfer runs
                    // and the separate Levels transfer is off. With false it is the reverse, so
                    // levels never come in both ways at once.
                    item.GetTransferByID("Product").GetRouteByID("Levels").IsEnable = wraper.UseStorageTreeAsLevels;
                    item.GetTransferByID("Levels").IsEnable = !wraper.UseStorageTreeAsLevels;
                }
            }
        }               
    }
}
