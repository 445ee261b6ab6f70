using System;
using System.Reflection;
using OfficeRecoveryUIComponent;
using OfficeRecoveryUIComponent.Reader.Manager;


namespace OfficeRecoveryUIComponent.Manager.Office
{
    class OfficeReaderManager
    {
        internal OfficeReaderManager()
        {

        }


        /// <summary>
        /// Returns null on any failure, such as a missing file, no matching class or a load error,
        /// after logging it.
        /// </summary>
        internal PrinoVex.Office.IOffice.IOfficeReader GetOfficeReader(OfficeReaderParams p_objOfficeParams)
        {
            Assembly objAssemblyToLoad = null;
            Type objAssemblyType = null;
            PrinoVex.Office.IOffice.IOfficeReader objOfficeReader = null;
            try
            {
                // LoadFile needs an absolute path; a null DllPath makes it throw, and the catch
                // below logs that.
                objAssemblyToLoad = Assembly.LoadFile(p_objOfficeParams?.DllPath);
                foreach (Type type in objAssemblyToLoad.GetTypes())
                {
                    objAssemblyType = type;
                    // Every type is checked; if several match, the last one wins. A match must be
                    // a class whose chain reaches a base named IOfficeFactory and whose direct
                    // base is abstract.
                    if (objAssemblyType.Name.Equals(p_objOfficeParams.FactoryClassName) && !objAssemblyType.IsInterface && objAssemblyType.IsClass && CheckBaseType(objAssemblyType) && objAssemblyType.BaseType != null && objAssemblyType.BaseType.IsAbstract)
                    {
                        // A result that does not implement IOfficeReader throws here and the
                        // method returns null.
                        objOfficeReader = (PrinoVex.Office.IOffice.IOfficeReader)Process(objAssemblyType, objAssemblyType.Name, "CreateInstance", p_objOfficeParams.Parameters);
                    }
                }
            }
            catch (Exception Ex)
            {
                Common.LogFile.Error(Ex.Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
            return objOfficeReader;
        }

        #region "util functions"
        /// <summary>
        /// Function to check the base type of the class
        /// </summary>
        /// <param name="p_Type"></param>
        /// <returns></returns>
        private bool CheckBaseType(Type p_Type)
        {
            if (p_Type != null && p_Type.BaseType != null)
            {
                // Reaching Object ends the walk with false. Names are compared without namespace,
                // so any type named IOfficeFactory counts.
                if (p_Type.BaseType.Name.ToLower().CompareTo("object") == 0)
                {
                    return false;
                }
                else
                {
                    if (p_Type.BaseType.Name.CompareTo("IOfficeFactory") == 0)
                    {
                        return true;
                    }
                    return CheckBaseType(p_Type.BaseType);
                }
            }
            return false;
        }

        /// <summary>
        /// Process the parameters and invoke the method
        /// </summary>
        /// <param name="p_type"></param>
        /// <param name="p_strClassName"></param>
        /// <param name="p_strMethodName"></param>
        /// <param name="p_objParameterForTheMethod"></param>
        private object Process(Type p_type, string p_strClassName, string p_strMethodName, Object[] p_objParameterForTheMethod)
        {
            object objReturnValue = null;
            MethodInfo objMethodInfo = null;
            object objInstanceOfTheClass = null;
            Type typeNewType = p_type;
            Type[] typeParametersType = null;
            int ctr = 0;
            try
            {
                // One slot per argument; for example, three arguments give a Type array of length
                // 3. A null array throws and is logged.
                typeParametersType = new Type[p_objParameterForTheMethod.GetUpperBound(0) + 1];
                foreach (Object objParameter in p_objParameterForTheMethod)
                {
                    if (objParameter != null)
                    {
                        typeParametersType[ctr] = objParameter.GetType();
                    }
                    ctr = ctr + 1;
                }

                // If no overload matches these types, objMethodInfo stays null and Invoke throws,
                // which is caught and logged. A null argument has no type and leaves its slot
                // empty, so the method is then found by its name alone.
                objMethodInfo = Array.IndexOf(typeParametersType, null) < 0 ? typeNewType.GetMethod(p_strMethodName, typeParametersType) : typeNewType.GetMethod(p_strMethodName);

                //Create an Instance of the Object to fetch the Method
                objInstanceOfTheClass = typeNewType.GetConstructor(Type.EmptyTypes).Invoke(null);

                //To Invoke the function and get the return value
                objReturnValue = (objMethodInfo.Invoke(objInstanceOfTheClass, p_objParameterForTheMethod));

            }
            catch (Exception Ex)
            {
                // Invoke wraps what the factory throws, so the cause is logged, not the wrapper.
                Common.LogFile.Error(Ex.GetBaseException().Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
            finally
            {
                objMethodInfo = null;
                objInstanceOfTheClass = null;
                typeNewType = null;
                typeParametersType = null;
            }
            return objReturnValue;
        }
        #endregion
    }
}
