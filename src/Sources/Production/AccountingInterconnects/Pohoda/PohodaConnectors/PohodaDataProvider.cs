/*
 * A Pohoda data provider that adds nothing of its own: its constructor passes the configuration
 * and relation database on to DataProvider.
 */
using Quaretix.InShop.DataConnectors;
using Quaretix.InShop.DataConnectors.Configurations;
using Quaretix.InShop.DataConnectors.Relations;

namespace Quaretix.InShop.PohodaConnectors
{
    public class PohodaDataProvider : DataProvider
    {
        public PohodaDataProvider(Configuration configuration, IRelationDatabase relationDatabase)
            : base(configuration, relationDatabase) { }
    }
}
