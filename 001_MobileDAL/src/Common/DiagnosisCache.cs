using System;
using System.Collections.Generic;
using Mobile.Util.Common.Logging;
using Mobile.VELTALOR.Common;

namespace Mobile.DAL.Common
{
	/// <summary>
	/// Diagnosis cache.
	/// </summary>
    public class DiagnosisCache
    {
		/// <summary>
		/// Gets every cached diagnosis.
		/// </summary>
		/// <returns>The diagnoses, or null on failure.</returns>
        public List<Diagnosis> GetDiagnosisList()
        {
            try
            {
                return LocalStorage.Instance.GetDiagnosisList();
            }
            catch (Exception e)
            {
                Logger.Instance.Error(e, "Failed to get the diagnosis list.");
                return null;
            }
        }

		/// <summary>
		/// Adds the diagnoses to the cache.
		/// </summary>
		/// <param name="diagnoses">Diagnoses.</param>
        public void AddDiagnoses(List<Diagnosis> diagnoses)
        {
            try
            {
                LocalStorage.Instance.AddDiagnoses(diagnoses);
            }
            catch (Exception e)
            {
                Logger.Instance.Error(e, "Failed to add diagnoses.");
            }
        }

		/// <summary>
		/// Removes every cached diagnosis.
		/// </summary>
        public void RemoveDiagnosisCache()
        {
            try
            {
                LocalStorage.Instance.RemoveDiagnosisCache();
            }
            catch (Exception e)
            {
                Logger.Instance.Error(e, "Failed to remove the diagnosis cache.");
            }
        }
    }
}
