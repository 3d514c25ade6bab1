using LibraryCore.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;

namespace LibraryCore.Core
{
    /// <summary>
    /// One family's records, restrictions and drive strengths, read from the JSON data file
    /// that a wrapper ships beside the application that loads it.
    /// </summary>
    public class FamilyData<TRecord>
    {
        public List<TRecord> Records;
        public List<M_Restriction> Restrictions;
        public List<M_DriveStrength> DriveStrengths;

        private static Dictionary<string, FamilyData<TRecord>> _families;

        public static FamilyData<TRecord> Load(string fileName, string family)
        {
            if (_families == null)
            {
                var settings = new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true };
                var serializer = new DataContractJsonSerializer(typeof(Dictionary<string, FamilyData<TRecord>>), settings);
                using (FileStream stream = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName)))
                {
                    _families = (Dictionary<string, FamilyData<TRecord>>)serializer.ReadObject(stream);
                }
            }

            return _families[family];
        }
    }
}
