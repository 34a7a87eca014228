/*
 * A Pohoda transformator that adds nothing of its own: its constructor passes the configuration
 * and relation database on to DataConnectorTransformator.
 */
using Quaretix.InShop.DataConnectors;
using Quaretix.InShop.DataConnectors.Configurations;
using Quaretix.InShop.DataConnectors.Relations;

namespace Quaretix.InShop.PohodaConnectors
{
    public class PohodaDataTransformator : DataConnectorTransformator
    {
        public PohodaDataTransformator(Configuration configuration, IRelationDatabase relationDatabase)
            : base(configuration, relationDatabase) { }
    }
}
