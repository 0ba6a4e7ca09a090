/*
 * Runs a WQL query against the root\CIMV2 namespace and turns each returned management object into
 * a WMIEntity holding only the requested properties. Each property is read on its own, so a failed
 * read is recorded on the entity as ReadError instead of dropping the row. A ManagementException
 * from the query itself is rethrown as ApplicationException. Invalid arguments throw
 * ArgumentException before any query runs.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace Elroto.Tools.SystemCheck.Query.WMI
{
    /// <summary>
    /// WMI query provider
    /// </summary>
    public static class WMIQueryProvider
    {
        #region Public Methods
        /// <summary>
        /// Execute specific wmi query 
        /// </summary>
        /// <param name="query"></param>
        /// <param name="attrNameList">list of attribute names to consider</param>
        /// <returns>list of the entities found</returns>
        public static List<WMIEntity> ExecuteWmiQuery(string query,
            params string[] attrNameList)
        {
            if (string.IsNullOrEmpty(query))
            {
                throw new ArgumentException("is empty or null", "query");
            }

            if (attrNameList == null || attrNameList.Length == 0)
            {
                throw new ArgumentException("invalid attribute names", "attrNameList");
            }

            List<WMIEntity> wmiResult = new List<WMIEntity>();
            try
            {
                // The using blocks dispose the searcher and the result collection when the loop
                // ends or throws; a ManagementException raised while enumerating is caught below.
                using (ManagementObjectSearcher wmiSearcher =
                    new ManagementObjectSearcher(@"root\CIMV2", query))
                using (ManagementObjectCollection queryObjs = wmiSearcher.Get())
                foreach (ManagementObject queryObj in queryObjs)
                {
                    // Each management object is disposed once its values have been copied into the
                    // WMIEntity.
                    using (queryObj)
                    {
                        WMIEntity wmiRes = new WMIEntity();

                        // get attributes needed
                        foreach (string attrName in attrNameList)
                        {
                            GetAttributeDetails(queryObj, attrName, wmiRes);
                        } 
                        
                        wmiResult.Add(wmiRes);
                    }
                }
            }
            catch (ManagementException managementException)
            {
                throw new ApplicationException("WMI query failed.", managementException);
            }

            return wmiResult;
        }
        #endregion

        #region Private Methods
        private static void GetAttributeDetails(ManagementObject queryObj,
            string attrName, WMIEntity wmiRes)
        {
            try
            {
                // A failing indexer read, such as a property name the class lacks, is caught below
                // and does not stop the other attributes.
                Object attrValue = queryObj[attrName];
                wmiRes.SetAttribute(attrName, attrValue);
            }
            catch (Exception e)
            {
                // Every exception is caught here, ManagementException included, so a per-attribute
                // failure never reaches the outer handler; the entity keeps the message instead.
                wmiRes.SetErronousAttribute(attrName, TWMIAttributeState.ReadError, e.Message);
            }
        }
        #endregion
      
    }
}
