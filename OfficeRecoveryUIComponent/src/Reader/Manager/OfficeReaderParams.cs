/*
 * Carries what OfficeReaderManager needs to load a reader: the DLL path for Assembly.LoadFile, the
 * factory class name to match against type names, and the arguments passed to CreateInstance.
 */
namespace OfficeRecoveryUIComponent.Reader.Manager
{
    class OfficeReaderParams
    {
        string strDllPath = null;
        string strFactoryClassName = null;
        /// <summary>
        /// Its length sets how many argument types the CreateInstance lookup matches; a null entry
        /// makes the lookup use the method name alone.
        /// </summary>
        object[] objParameters = null;
        PrinoVex.Office.Params.OfficeParams.RepairType enumRepairType;
        PrinoVex.Office.Params.OfficeParams objOfficeParams;

        public string DllPath
        {
            get { return strDllPath; }
            set { strDllPath = value; }
        }

        public string FactoryClassName
        {
            get { return strFactoryClassName; }
            set { strFactoryClassName = value; }
        }

        public object[] Parameters
        {
            get { return objParameters; }
            set { objParameters = value; }
        }

        public PrinoVex.Office.Params.OfficeParams.RepairType RepairType
        {
            get { return enumRepairType; }
            set { enumRepairType = value; }
        }

        public PrinoVex.Office.Params.OfficeParams OfficeParams
        {
            get { return objOfficeParams; }
            set { objOfficeParams = value; }
        }        
    }
}
