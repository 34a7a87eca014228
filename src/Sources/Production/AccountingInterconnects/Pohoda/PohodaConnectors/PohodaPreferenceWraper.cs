/*
 * Holds the Pohoda connector's preferences as plain read/write properties, with no checks in any
 * setter, so the wrapper enforces no combination of values itself. The tests show the setuper's
 * Valid judging these values and the import acting on UseStorageTreeAsLevels.
 */
namespace Quaretix.InShop.PohodaConnectors
{
    // zpusob nacteni zbozi z Pohody: All nacte vse, ostatni potrebuji ProductImportRequestValue
    public enum ProductImportRequestType
    {
        /// <summary>
        /// This is the zero value, so a new wrapper starts here, and ProductImportRequestValue may
        /// then stay null.
        /// </summary>
        All,
        Store,
        UserFilterName
    }

    public class PohodaPreferenceWraper
    {
        #region declaration
        /// <summary>
        /// This is null until set, and the tests expect an empty currency to be reported as
        /// missing.
        /// </summary>
        private string _externalHomeCurrency;
        /// <summary>
        /// This starts as false; when it is true, the tests expect the import to enable the Levels
        /// route of the Product transfer and switch off the Levels transfer.
        /// </summary>
        private bool _useStorageTreeAsLevels;
        /// <summary>
        /// When this is true, the tests expect a missing carrier mapping to be reported.
        /// </summary>
        private bool _exportCarrierToEs;
        private ProductImportRequestType _productImportRequestType;
        private string _productImportRequestValue;
        #endregion

        #region Public properties
        public string ExternalHomeCurrency
        {
            get
            {
                return _externalHomeCurrency;
            }
            set
            {
                _externalHomeCurrency = value;
            }
        }

        public bool UseStorageTreeAsLevels
        {
            get
            {
                return _useStorageTreeAsLevels;
            }
            set
            {
                _useStorageTreeAsLevels = value;
            }
        }

        public bool ExportCarrierToEs
        {
            get
            {
                return _exportCarrierToEs;
            }
            set
            {
                _exportCarrierToEs = value;
            }
        }

        public ProductImportRequestType ProductImportRequestType
        {
            get
            {
                return _productImportRequestType;
            }
            set
            {
                _productImportRequestType = value;
            }
        }

        public string ProductImportRequestValue
        {
            get
            {
                return _productImportRequestValue;
            }
            set
            {
                _productImportRequestValue = value;
            }
        }
        #endregion
    }
}
