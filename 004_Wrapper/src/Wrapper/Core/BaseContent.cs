/*
 * Builds the selectable option lists for a device part number from per-family device records and
 * restrictions. It filters those records against the selected options and renders programming,
 * verify, orientation and JEDEC strings for the chosen record. Initialize loads records,
 * restrictions and drive strengths for this.Family, then SetOptionLists derives the lists and
 * Refresh re-enables entries. GetFilteredBuffer and SelectAllOptionsStopFiltring narrow _buffer
 * and set _currentDB_RecordID, which the programming-string methods then read to locate the
 * record. GetProgramParametersInClass runs Parse and ValidateContent first and throws on the first
 * error it finds.
 */
using LibraryCore.Core;
using LibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Wrapper.Helpers;
using Wrapper.DefinitionNamespace;

namespace Wrapper.Core
{
    public class BaseContent : ContentSkeleton
    {
        #region Fields

        /// <summary>
        /// Resource name passed to FamilyData.Load by each of the three loaders below; every load
        /// uses the same file and differs only in which part of the result it keeps.
        /// </summary>
        protected const string DataFileName = "Wrapper.PartData.json";

        /// <summary>
        /// Device records for the current family; option lists, filtering, fixed frequencies and
        /// the programming strings are all derived from it, and _currentDB_RecordID refers to the
        /// id of one of its entries.
        /// </summary>
        protected List<M_PNDeviceOptions> _buffer;

        #endregion Fields

        #region Initialize

        /// <summary>
        /// Order matters: records, restrictions and drive strengths must be loaded before
        /// SetOptionLists reads _buffer and _restrictions, and Refresh runs last so the converter
        /// lists and package sizes start fully enabled.
        /// </summary>
        protected virtual void Initialize()
        {
            _buffer = new List<M_PNDeviceOptions>();
            _restrictions = new List<M_Restriction>();
            //Load buffer to work
            this.GetBuffer(this.Family, true);
            this.GetRestrictions(this.Family);
            this.GetDriveStrengths();
            this.SetOptionLists();

            this.Refresh();
        }

        #endregion Initialize

        #region Data

        protected override void GetBuffer(string inputValue, bool inputValueIsCommercialFamily)
        {
            _buffer = FamilyData<M_PNDeviceOptions>.Load(DataFileName, inputValue).Records;
        }

        protected override void GetRestrictions(string inputValue)
        {
            _restrictions = FamilyData<M_PNDeviceOptions>.Load(DataFileName, inputValue).Restrictions;
        }

        /// <summary>
        /// Uses this.Family rather than a parameter, so Family must already be set when this is
        /// called, as Initialize assumes.
        /// </summary>
        protected override void GetDriveStrengths()
        {
            _driveStrengthsBuffer = FamilyData<M_PNDeviceOptions>.Load(DataFileName, this.Family).DriveStrengths;
        }

        protected override LibraryCore.ExclusionType GetAllowingExclusionValue()
        {
            return Definitions.getAllowingExclusion();
        }

        #endregion Data

        #region Programming data

        /// <summary>
        /// Turns a part number into programming parameters: parsing fills ContentErrors and the
        /// selections, validation must pass, and only then is the container built from the current
        /// record.
        /// </summary>
        public override ProgramParametersContainer GetProgramParametersInClass(string partNumber)
        {
            this.Parse(partNumber);
            // Only the first collected parse error is reported; the rest stay in ContentErrors. In
            // this class Parse is empty, so errors here come from overrides.
            if (this.ContentErrors.Count > 0)
            {
                throw new Exception(this.ContentErrors[0].Message);
            }
            // ValidateContent reports failure through its return value and LastError, which
            // becomes the exception message.
            if (!this.ValidateContent())
            {
                throw new Exception(this.LastError);
            }

            return this.GetProgramParametersContainer();
        }

        /// <summary>
        /// Built fresh on every call from the program parameter definitions, the current Frequency
        /// and the parameter string for the record whose id is _currentDB_RecordID, so the program,
        /// verify and JEDEC bodies below reflect the latest selection.
        /// </summary>
        protected ProgramParametersContainer GetProgramParametersContainer()
        {
            return ProgramParametersContainer.Create(Definitions.getProgramParameters(), this.Frequency, CommonHelper.GetProgramParametersString(_buffer, _currentDB_RecordID));
        }

        protected override string GetProgramParametersBody()
        {
            return this.GetProgramParametersContainer().GetProgramString();
        }

        protected override string GetVerifyParametersBody()
        {
            return this.GetProgramParametersContainer().GetVerifyString();
        }

        protected override string GetCheckOrientationParametersBody()
        {
            // Needs _currentDB_RecordID to match an id in _buffer; if none matches, Find returns
            // null and reading ChipRevision throws NullReferenceException. The result has the form
            // CHECK_ORIENTATION(<package key>,<chip revision>).
            M_PNDeviceOptions record = _buffer.Find(r => r.id == _currentDB_RecordID);
            return "CHECK_ORIENTATION(" + this.SelectedPackageSize.Key + "," + record.ChipRevision + ")";
        }

        protected override string GetJEDECContentBody()
        {
            return this.GetProgramParametersContainer().GetJEDECContent();
        }

        #endregion Programming data

        #region IParsePartnumber

        /// <summary>
        /// No parsing happens at this level; subclasses override this to fill the selections and
        /// ContentErrors.
        /// </summary>
        public override void Parse(string partnubmer)
        {
        }

        #endregion IParsePartnumber

        #region ReloadOptionLists

        /// <summary>
        /// Marks every entry enabled again in the converter's frequency stability and supply
        /// voltage lists and in this instance's package size list, undoing any earlier disabling.
        /// </summary>
        public override void Refresh()
        {
            for (int i = 0; i < ParameterConverter.FrequencyStability_List.Count; i++)
            {
                ParameterConverter.FrequencyStability_List[i].IsEnabled = true;
            }
            for (int i = 0; i < ParameterConverter.SupplyVoltage_List.Count; i++)
            {
                ParameterConverter.SupplyVoltage_List[i].IsEnabled = true;
            }
            for (int i = 0; i < PackageSize.Count; i++)
            {
                PackageSize[i].IsEnabled = true;
            }
        }

        #endregion ReloadOptionLists
        /// <summary>
        /// Compares two <see cref="M_DeviceOption"/> objects for the purposes of sorting the Temperature Range list.
        /// </summary>
        private static int TemperatureRangeComparison(M_DeviceOption option1, M_DeviceOption option2)
        {
            // Orders keys so that E sorts last, B just before it, then I, then C, with any other
            // key ahead of those four in string CompareTo order; for example I, E, X, C, B sorts
            // to X, C, I, B, E. The branches are tried in order, so the first one matching option1
            // or option2 decides the result.
            if (option1.Key.Equals("E"))
            {
                return 1;
            }
            else if (option2.Key.Equals("E"))
            {
                return -1;
            }
            else if (option1.Key.Equals("B"))
            {
                return 1;
            }
            else if (option2.Key.Equals("B"))
            {
                return -1;
            }
            else if (option1.Key.Equals("I"))
            {
                return 1;
            }
            else if (option2.Key.Equals("I"))
            {
                return -1;
            }
            else if (option1.Key.Equals("C"))
            {
                return 1;
            }
            else if (option2.Key.Equals("C"))
            {
                return -1;
            }
            else if (option1.Key.Equals("E") && option2.Key.Equals("B"))
            {
                return 1;
            }
            else if (option1.Key.Equals("B") && option2.Key.Equals("E"))
            {
                return -1;
            }
            else if (option1.Key.Equals("I") && option2.Key.Equals("C"))
            {
                return 1;
            }
            else if (option1.Key.Equals("C") && option2.Key.Equals("I"))
            {
                return -1;
            }
            else
            {
                return option1.Key.CompareTo(option2.Key);
            }
        }
        /// <summary>
        /// Rebuilds every option list from _buffer and _restrictions: supply voltage, package size
        /// and drive strength come from the records alone, temperature range comes from the
        /// restrictions, and a frequency stability must appear both in some record and in some
        /// restriction.
        /// </summary>
        public override void SetOptionLists()
        {
            this.SupplyVoltage.Clear();
            this.PackageSize.Clear();
            this.FrequencyStability.Clear();


            List<M_DeviceOption> addedToList_SupplyVoltage = new List<M_DeviceOption>();
            List<M_DeviceOption> addedToList_PackageSize = new List<M_DeviceOption>();
            List<M_DeviceOption> addedToList_FrequencyStability = new List<M_DeviceOption>();
            List<M_DeviceOption> addedToList_FrequencyStabilityCopy = new List<M_DeviceOption>();
            List<M_DeviceOption> addedToList_RestrictionFrequencyStability = new List<M_DeviceOption>();

            // Collects, for each record, the converted options from its voltage, package size and
            // stability lists into the three gathering lists.
            for (int i = 0; i < _buffer.Count; i++)
            {
                CoreFunctions.TryAddToFilteredCollection(addedToList_SupplyVoltage, ParameterConverter.ConvertSupplyVoltage(_buffer[i].VoltageList));
                CoreFunctions.TryAddToFilteredCollection(addedToList_PackageSize, ParameterConverter.ConvertPackageSize(_buffer[i].PackageSizeList));
                CoreFunctions.TryAddToFilteredCollection(addedToList_FrequencyStability, ParameterConverter.ConvertFrequencyStability(_buffer[i].FrequencyStabilityList));
            }

            // The converter's complete list and the gathered options are passed to
            // RemoveExtraElements, whose result becomes the selectable list.
            this.SupplyVoltage = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_SupplyVoltage_List(), addedToList_SupplyVoltage);
            this.PackageSize = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_PackageSize_List(), addedToList_PackageSize);
            // Frequency stability is kept in a copy here because it is narrowed a second time
            // against the restriction values before being assigned.
            addedToList_FrequencyStabilityCopy = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_FrequencyStability_List(), addedToList_FrequencyStability);

            this.FixedFrequency.Clear();
            // GetAllFixedFrequency returns null when any record holds a frequency range instead of
            // a list of fixed values.
            this.FixedFrequency = GetAllFixedFrequency(_buffer);

            // Bubble sort by numeric value parsed with en-US rules rather than by string, so 100,
            // 25, 8 becomes 8, 25, 100; Count - 1 passes are enough to finish the sort.
            for (int j = 0; j < this.FixedFrequency.Count - 1; j++)
            {
                for (int list1Count = 0; list1Count < this.FixedFrequency.Count - 1; list1Count++)
                {
                    var tempList1 = Convert.ToDecimal(this.FixedFrequency[list1Count + 1], CultureInfo.GetCultureInfo("en-US"));
                    if (Convert.ToDecimal(this.FixedFrequency[list1Count], CultureInfo.GetCultureInfo("en-US")) > tempList1)
                    {
                        var temp = this.FixedFrequency[list1Count];
                        this.FixedFrequency[list1Count] = this.FixedFrequency[list1Count + 1];
                        this.FixedFrequency[list1Count + 1] = temp;
                    }
                }
            }

            this.TemperatureRange.Clear();
            // Each restriction adds its temperature ranges and frequency stabilities once;
            // duplicates are skipped via Contains, which depends on how M_DeviceOption defines
            // equality.
            for (int i = 0; i < _restrictions.Count; i++)
            {
                List<M_DeviceOption> addedToList = ParameterConverter.ConvertFrequencyStability(_restrictions[i].FrequencyStability);
                List<M_DeviceOption> addedToList_Temp = ParameterConverter.ConvertTemperatureRange(_restrictions[i].TemperatureRange);
                for (int j = 0; j < addedToList_Temp.Count; j++)
                {
                    if (!this.TemperatureRange.Contains(addedToList_Temp[j]))
                    {
                        this.TemperatureRange.Add(addedToList_Temp[j]);
                    }
                }
                for (int j = 0; j < addedToList.Count; j++)
                {
                    if (!addedToList_RestrictionFrequencyStability.Contains(addedToList[j]))
                    {
                        addedToList_RestrictionFrequencyStability.Add(addedToList[j]);
                    }
                }
            }

            // A stability option stays selectable only if it appeared both in the record-derived
            // copy and in some restriction.
            this.FrequencyStability = CoreFunctions.RemoveExtraElements(addedToList_FrequencyStabilityCopy, addedToList_RestrictionFrequencyStability);

            this.DriveStrength.Clear();
            // Drive strengths are taken from each record's DriveStrengthList as plain strings,
            // deduplicated, sorted with the default string comparer, and null or empty entries are
            // dropped; key and value of each option are the same string.
            List<string> tempDrStrs = new List<string>();
            //Get unique list of the drive strengths
            for (int i = 0; i < _buffer.Count; i++)
            {
                for (int j = 0; j < _buffer[i].DriveStrengthList.Count; j++)
                {
                    if (!tempDrStrs.Contains(_buffer[i].DriveStrengthList[j]))
                    {
                        tempDrStrs.Add(_buffer[i].DriveStrengthList[j]);
                    }
                }
            }
            tempDrStrs.Sort();
            for (int i = 0; i < tempDrStrs.Count; i++)
            {
                if (!string.IsNullOrEmpty(tempDrStrs[i]) )
                {
                    this.DriveStrength.Add(new M_DeviceOption(tempDrStrs[i], tempDrStrs[i]));
                }
            }

            // When exclusion is NotAllow, frequency stability is reordered numerically and
            // temperature ranges by first key character; otherwise both keep their gathered order
            // apart from the final temperature sort below.
            if (Definitions.getAllowingExclusion() == LibraryCore.ExclusionType.NotAllow)
            {
                for (int i = 0; i < this.FrequencyStability.Count; i++)
                {
                    for (int j = 0; j < this.FrequencyStability.Count - 1; j++)
                    {
                        // Takes the text between the first character and PPM as the number: for
                        // +50PPM, IndexOf gives 3 and Substring(1, 2) yields 50. A value without
                        // PPM makes the length negative and Substring throws.
                        var tempList1 = Convert.ToDecimal(this.FrequencyStability[j + 1].Value.Substring(1, this.FrequencyStability[j + 1].Value.IndexOf("PPM") - 1), CultureInfo.GetCultureInfo("en-US"));
                        if (Convert.ToDecimal(this.FrequencyStability[j].Value.Substring(1, this.FrequencyStability[j].Value.IndexOf("PPM") - 1), CultureInfo.GetCultureInfo("en-US")) > tempList1)
                        {
                            var temp = this.FrequencyStability[j];
                            this.FrequencyStability[j] = this.FrequencyStability[j + 1];
                            this.FrequencyStability[j + 1] = temp;
                        }
                    }
                }


                // Compares only the first character of each key; the final order is then set by
                // TemperatureRangeComparison below.
                for (int i = 0; i < this.TemperatureRange.Count; i++)
                {
                    for (int j = 0; j < this.TemperatureRange.Count - 1; j++)
                    {
                        if (this.TemperatureRange[j].Key[0] > this.TemperatureRange[j + 1].Key[0])
                        {
                            var temp = this.TemperatureRange[j];
                            this.TemperatureRange[j] = this.TemperatureRange[j + 1];
                            this.TemperatureRange[j + 1] = temp;
                        }
                    }
                }
            }
            // Runs for every exclusion setting, so the four known keys always end up last as C, I,
            // B, E.
            Comparison<M_DeviceOption> compareTemperatureRange = new Comparison<M_DeviceOption>(TemperatureRangeComparison);
            this.TemperatureRange.Sort(compareTemperatureRange);
        }

        #region IMappingOptionsManipulator

        /// <summary>
        /// No filtering at this level; subclasses gather the selected options and call
        /// GetFilteredBuffer.
        /// </summary>
        public override void FilterOptions()
        {
        }

        /// <summary>
        /// Combines different parameters to exlude result from _buffer.
        /// </summary>
        public List<M_PNDeviceOptions> GetFilteredBuffer(List<KeyValuePair<string, string>> selectedOptions)
        {
            List<M_PNDeviceOptions> tempFilterList = new List<M_PNDeviceOptions>();
            bool recordValid;
            List<string> tempList;
            int tempSelectedOptionsCount = 0;
            int tempFrequencySelectedOptionsCount = 0;
            for (int i = 0; i < _buffer.Count; i++)
            {
                recordValid = true;
                //Check all parameters in record with actual options
                for (int j = 0; j < selectedOptions.Count; j++)
                {
                    // Each pair holds an option key (Key) and the name of a public List<string>
                    // field of M_PNDeviceOptions (Value). The field is read by reflection, so a
                    // name matching no field makes GetField return null and the call throws. A
                    // record passes only if every selected key is in its matching field.
                    tempList = (List<string>)_buffer[i].GetType().GetField(selectedOptions[j].Value).GetValue(_buffer[i]);
                    if (!tempList.Contains(selectedOptions[j].Key))
                    {
                        recordValid = false;
                        break;
                    }
                }
                //Skip the record if it is not valid
                if (!recordValid)
                {
                    continue;
                }

                // Records whose frequency contains the range divider are tested against the
                // current frequency as a range, the rest as a list of fixed values; the two
                // counters track how many of each kind matched.
                if (_buffer[i].Frequency.Contains(CoreFunctions.FrequencyRangeDivider))
                {
                    if (this.CheckFrequencyRange(_buffer[i].Frequency))
                    {
                        tempFilterList.Add(_buffer[i]);
                        tempSelectedOptionsCount++;
                    }
                }
                else if (this.CheckFrequencyList(_buffer[i].Frequency))
                {
                    tempFilterList.Add(_buffer[i]);
                    tempFrequencySelectedOptionsCount++;
                }                
            }

            // When both kinds matched, range records are dropped and fixed-frequency records win:
            // with range record A and list record B both passing, only B is returned.
            if (tempSelectedOptionsCount >= 1 && tempFrequencySelectedOptionsCount >= 1)
            {
                for (int i = 0; i < tempFilterList.Count; i++)
                {
                    if (tempFilterList[i].Frequency.Contains(CoreFunctions.FrequencyRangeDivider))
                    {
                        tempFilterList.Remove(tempFilterList[i]);
                        // Stepping i back after Remove keeps the next record, which shifted into
                        // slot i, from being skipped.
                        i--;
                    }
                }
            }


            return tempFilterList;
        }

        /// <summary>
        /// Selects options if on of the parameters has only one value.
        /// </summary>
        public virtual void SelectAllOptionsStopFiltring(M_PNDeviceOptions dbRecord)
        {
            // A single supply voltage is selected directly; the backing field is written instead
            // of the property, and the change notification is raised by hand.
            if (dbRecord.VoltageList.Count == 1)
            {
                _selectedSupplyVoltage = ParameterConverter.ConvertSupplyVoltage(dbRecord.VoltageList[0]);
                _selectedSupplyVoltage.IsEnabled = true;
                this.NotifyPropertyChanged("SelectedSupplyVoltage");
            }

            // The record id is stored whether or not any option was auto-selected; the
            // programming-string methods look the record up by it.
            this._currentDB_RecordID = dbRecord.id;
        }

        /// <summary>
        /// Collects distinct fixed frequency strings across records in first-seen order, splitting
        /// each record's Frequency on ListDivider, so records holding 10, 20 and 20, 30 give 10,
        /// 20, 30.
        /// </summary>
        public virtual List<string> GetAllFixedFrequency(List<M_PNDeviceOptions> buffer)
        {
            List<string> tempRetVal = null;
            string[] ff = null;

            tempRetVal = new List<string>();

            for (int i = 0; i < buffer.Count; i++)
            {
                // The first record holding a range ends the scan with null, discarding values
                // already collected.
                if (buffer[i].Frequency.Contains(CoreFunctions.FrequencyRangeDivider))
                {
                    return null;
                }
                else
                {
                    ff = buffer[i].Frequency.Split(CoreFunctions.ListDivider);
                    for (int j = 0; j < ff.Length; j++)
                    {
                        if (!tempRetVal.Contains(ff[j]))
                        {
                            tempRetVal.Add(ff[j]);
                        }
                    }
                }
            }
            return tempRetVal;
        }

        #endregion IMappingOptionsManipulator
    }
}
