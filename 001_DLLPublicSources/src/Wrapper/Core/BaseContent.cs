/*
 * Holds the option lists and selections for one device family, backed by records and restrictions
 * loaded from a JSON data file beside the host application. Initialize loads the record buffer,
 * restrictions and drive strengths, then SetOptionLists builds the dropdown lists from them and
 * Refresh enables their items. The drive type and VCMO setters route real changes through
 * OptionChanged. GetFilteredBuffer narrows the buffer by selected options and frequency, and
 * SelectAllOptionsStopFiltring stores the chosen record's id. The program, verify, JEDEC and
 * orientation bodies all look that record up by _currentDB_RecordID, so a record must be chosen
 * first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LibraryCore.Core;
using LibraryCore.Models;
using Wrapper.Helpers;
using System.Linq;
using LibraryCore;

namespace Wrapper.Core
{
    /// <summary>
    /// Class that represent page content within page area
    /// </summary>
    public class BaseContent : ContentSkeleton
    {

        /// <summary>
        /// Gets or sets the buffer.
        /// </summary>
        /// <value>
        /// The buffer.
        /// </value>
        protected List<M_PNDeviceOptions> _buffer;

        /// <summary>
        /// The part data file, beside the application that loads this library.
        /// </summary>
        protected const string DataFileName = "DLLPublicSources.PartData.json";

        /// <summary>
        /// Gets/Sets the selected drive type.
        /// </summary>
        /// <value>
        /// The selected drive type.
        /// </value>
        protected M_DeviceOption _selectedDriveType;

        /// <summary>
        /// Gets/Sets the drive type option list.
        /// </summary>
        /// <value>
        /// The drive type list.
        /// </value>
        protected List<M_DeviceOption> _driveType;

        /// <summary>
        /// Gets/Sets the selected VCMO.
        /// </summary>
        protected M_DeviceOption _selectedVCMO;

        #region Properties
        /// <summary>
        /// Gets/Sets the V CMO option list.
        /// </summary>
        /// <value>
        /// The V CMO list.
        /// </value>
        protected List<M_DeviceOption> _vcmo;
        #endregion

        /// <summary>
        /// Orders supply voltage options so that an option whose key is "XX" goes after the others;
        /// any other pair compares by key. The final sort in SetOptionLists uses it.
        /// </summary>
        private static int SupplyVoltageComparison(M_DeviceOption option1, M_DeviceOption option2)
        {
            if (option1.Key.Equals("XX"))
                return 1;
            else if (option2.Key.Equals("XX"))
                return -1;
            else
                return option1.Key.CompareTo(option2.Key);
        }

        private static int TemperatureRangeComparison(M_DeviceOption option1, M_DeviceOption option2)
        {
            if (option1.Key.Equals("E"))
                return 1;
            else if (option2.Key.Equals("E"))
                return -1;
            else if (option1.Key.Equals("I"))
                return 1;
            else if (option2.Key.Equals("I"))
                return -1;

            else if (option1.Key.Equals("E") && option2.Key.Equals("I"))
                return 1;
            else if (option1.Key.Equals("I") && option2.Key.Equals("E"))
                return -1;
            else
                return option1.Key.CompareTo(option2.Key);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected virtual void Initialize()
        {
            this._buffer = new List<M_PNDeviceOptions>();        // DB buffer
            _restrictions = new List<M_Restriction>();  // restriction list

            // load buffer based in selected options
            GetBuffer(Family, true);     // specific to this App type

            // Get restrictions for this device family
            GetRestrictions(Family);

            GetDriveStrengths();

            // Order matters here. SetOptionLists reads _buffer and _restrictions, so both must be
            // loaded before it runs. Refresh then enables the items of the lists SetOptionLists
            // built.
            SetOptionLists();
            Refresh();

        }

        protected override void GetBuffer(string inputValue, bool inputValueIsCommercialFamily)
        {
            // Each of these loaders calls FamilyData.Load with the same data file and family name
            // and keeps one part of the result. GetBuffer keeps the records, GetRestrictions the
            // restrictions and GetDriveStrengths the drive strengths.
            this._buffer = FamilyData<M_PNDeviceOptions>.Load(DataFileName, inputValue).Records;
        }

        protected override void GetRestrictions(string inputValue)
        {
            _restrictions = FamilyData<M_PNDeviceOptions>.Load(DataFileName, inputValue).Restrictions;
        }

        protected override void GetDriveStrengths()
        {
            _driveStrengthsBuffer = FamilyData<M_PNDeviceOptions>.Load(DataFileName, Family).DriveStrengths;
        }

        protected override ExclusionType GetAllowingExclusionValue()
        {
            // Comes from the shared definitions, the same value SetOptionLists checks before it
            // sorts the stability and temperature lists numerically.
            return Wrapper.DefinitionNamespace.Definitions.getAllowingExclusion();
        }

        /// <summary>
        /// Parses the part number and gives the program fields of the record it selects.
        /// </summary>
        public override ProgramParametersContainer GetProgramParametersInClass(string partNumber)
        {
            // Parse records each failed field in ContentErrors instead of throwing, and only the
            // first recorded error is raised here. If parsing left no errors, ValidateContent
            // decides, and its LastError becomes the message.
            Parse(partNumber);
            if (ContentErrors.Count > 0)
            {
                throw new Exception(ContentErrors[0].Message);
            }
            if (!ValidateContent())
            {
                throw new Exception(LastError);
            }

            return GetProgramParametersContainer();
        }

        protected ProgramParametersContainer GetProgramParametersContainer()
        {
            // Combines the program parameter definitions and the parsed Frequency with the
            // parameter string that CommonHelper builds for the buffer record whose id is
            // _currentDB_RecordID. The program, verify and JEDEC bodies each rebuild this
            // container rather than reuse one.
            return ProgramParametersContainer.Create(Wrapper.DefinitionNamespace.Definitions.getProgramParameters(), Frequency, CommonHelper.GetProgramParametersString(this._buffer, _currentDB_RecordID));
        }

        protected override string GetProgramParametersBody()
        {
            return GetProgramParametersContainer().GetProgramString();
        }

        protected override string GetVerifyParametersBody()
        {
            return GetProgramParametersContainer().GetVerifyString();
        }

        protected override string GetCheckOrientationParametersBody()
        {
            // Needs a buffer record whose id equals _currentDB_RecordID. If none matches, Find
            // gives null and reading ChipRevision throws. With package key P1 and revision R2 the
            // result is CHECK_ORIENTATION(P1,R2).
            M_PNDeviceOptions record = this._buffer.Find(r => r.id == _currentDB_RecordID);
            return "CHECK_ORIENTATION(" + SelectedPackageSize.Key + "," + record.ChipRevision + ")";
        }

        protected override string GetJEDECContentBody()
        {
            return GetProgramParametersContainer().GetJEDECContent();
        }

        #region Properties

        /// <summary>
        /// Gets/Sets the drive type option list.
        /// </summary>
        /// <value>
        /// The drive type list.
        /// </value>
        public List<M_DeviceOption> DriveType
        {
            get
            {
                // Lazily creates the list so callers such as SetOptionLists can Clear it before
                // any list has been assigned.
                if (_driveType == null)
                {
                    // Initially there are no items in the collection.  
                    this._driveType = new List<M_DeviceOption>();
                }
                return _driveType;
            }
            set
            {
                // Only assigning a whole list raises the notification; Clear or Add on the
                // returned list does not.
                this._driveType = value;
                NotifyPropertyChanged("DriveType");
            }
        }

        /// <summary>
        /// Gets/Sets the selected drive type.
        /// </summary>
        /// <value>
        /// The selected drive type.
        /// </value>
        public M_DeviceOption SelectedDriveType
        {
            get
            {
                return _selectedDriveType;
            }
            set
            {
                // Only a different value is stored. OnDriveTypeChanged runs before the
                // notification, so listeners see the state left by OptionChanged.
                if (!this._selectedDriveType.IsEqual(value))
                {
                    this._selectedDriveType = value;
                    OnDriveTypeChanged();
                    NotifyPropertyChanged("SelectedDriveType");
                }
            }
        }

        /// <summary>
        /// Gets/Sets the V CMO option list.
        /// </summary>
        /// <value>
        /// The V CMO list.
        /// </value>
        public List<M_DeviceOption> VCMO
        {
            get
            {
                if (_vcmo == null)
                {
                    // Initially there are no items in the collection.  
                    this._vcmo = new List<M_DeviceOption>();
                }
                return _vcmo;
            }
            set
            {
                this._vcmo = value;
                NotifyPropertyChanged("VCMO");
            }
        }

        /// <summary>
        /// Gets/Sets the selected VCMO
        /// </summary>
        /// <value>
        /// The selected VCMO.
        /// </value>
        public M_DeviceOption SelectedVCMO
        {
            get
            {
                return _selectedVCMO;
            }
            set
            {
                // Same change check and order as SelectedDriveType: OnVCMOChanged runs first, then
                // the notification.
                if (!_selectedVCMO.IsEqual(value))
                {
                    _selectedVCMO = value;
                    OnVCMOChanged();
                    NotifyPropertyChanged("SelectedVCMO");
                }
            }
        }

        #endregion

        /// <summary>
        /// Called when [drive type changed].
        /// </summary>
        public virtual void OnDriveTypeChanged()
        {
            // Virtual, so a derived class can add work for this one option around the shared
            // OptionChanged step.
            OptionChanged();
        }

        /// <summary>
        /// Called when [VCMO changed].
        /// </summary>
        public virtual void OnVCMOChanged()
        {
            OptionChanged();
        }

        /// <summary>
        /// Parse part number and set Selected device options to parsed values
        /// </summary>
        /// <param name="partnubmer">The partnubmer.</param>
        public override void Parse(string partnubmer)
        {

        }

        /// <summary>
        /// Enables all options of the dropdowns.
        /// </summary>
        override public void Refresh()
        {
            // Enables every entry in the shared ParameterConverter stability and voltage lists and
            // in this instance's PackageSize list. Nothing here disables items, so any earlier
            // disabling is undone.
            for (int i = 0; i < ParameterConverter.FrequencyStability_List.Count; i++)
                ParameterConverter.FrequencyStability_List[i].IsEnabled = true;

            for (int i = 0; i < ParameterConverter.SupplyVoltage_List.Count; i++)
                ParameterConverter.SupplyVoltage_List[i].IsEnabled = true;

            for (int i = 0; i < PackageSize.Count; i++)
                PackageSize[i].IsEnabled = true;
        }

        /// <summary>
        /// Set up dropdown menues with options before filtering if needed
        /// </summary>
        public override void SetOptionLists()
        {
            M_DeviceOption option;
            int j;
            List<string> driveStrengthKeys;
            int k;
            int m;
            int bufferIndex;
            int recordIndex;
            List<M_DeviceOption> restrictedStabilityList = null;
            List<M_DeviceOption> stabilityList = null;
            List<M_DeviceOption> availableStabilityList = null;
            List<M_DeviceOption> packageSizeList = null;
            List<M_DeviceOption> supplyVoltageList = null;
            List<M_DeviceOption> restrictionStability = null;
            List<M_DeviceOption> restrictionTemperature = null;
            List<M_DeviceOption> optionList = null;
            Comparison<M_DeviceOption> voltageComparison = null;
            Comparison<M_DeviceOption> temperatureComparison = null;
            string swap = null;
            // Each record's drive type list is converted and gathered into optionList.
            // RemoveExtraElements is applied to ParameterConverter's full drive type list and the
            // gathered options, and the result goes through the DriveType setter.
            this.DriveType.Clear();
            optionList = new List<M_DeviceOption>();
            for (bufferIndex = 0; bufferIndex < this._buffer.Count; bufferIndex++)
            {
                CoreFunctions.TryAddToFilteredCollection(optionList, ParameterConverter.ConvertDriveType(this._buffer[bufferIndex].DriveTypeList));
            }
            this.DriveType = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_DriveType_List(), optionList);
            base.SupplyVoltage.Clear();
            base.PackageSize.Clear();
            base.FrequencyStability.Clear();
            supplyVoltageList = new List<M_DeviceOption>();
            packageSizeList = new List<M_DeviceOption>();
            stabilityList = new List<M_DeviceOption>();
            availableStabilityList = new List<M_DeviceOption>();
            restrictedStabilityList = new List<M_DeviceOption>();
            // One pass over the records gathers supply voltages, package sizes and stabilities.
            // Stability is not assigned yet because the restriction entries narrow it further
            // below.
            for (recordIndex = 0; recordIndex < this._buffer.Count; recordIndex++)
            {
                CoreFunctions.TryAddToFilteredCollection(supplyVoltageList, ParameterConverter.ConvertSupplyVoltage(this._buffer[recordIndex].VoltageList));
                CoreFunctions.TryAddToFilteredCollection(packageSizeList, ParameterConverter.ConvertPackageSize(this._buffer[recordIndex].PackageSizeList));
                CoreFunctions.TryAddToFilteredCollection(stabilityList, ParameterConverter.ConvertFrequencyStability(this._buffer[recordIndex].FrequencyStabilityList));
            }
            base.SupplyVoltage = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_SupplyVoltage_List(), supplyVoltageList);
            base.PackageSize = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_PackageSize_List(), packageSizeList);
            availableStabilityList = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_FrequencyStability_List(), stabilityList);
            // GetAllFixedFrequency gives each distinct fixed frequency string in first-seen order,
            // or null when any record holds a range.
            FixedFrequency.Clear();
            FixedFrequency = GetAllFixedFrequency(this._buffer);
            // Bubble sort on the decimal value read with en-US rules, so a dot is the decimal
            // separator. For 10.5, 8 and 12 the result is 8, 10.5, 12, where a text sort would
            // give 10.5, 12, 8. Count - 1 passes are enough to settle every element.
            for (int i = 0; i < FixedFrequency.Count - 1; i++)     // sort by number instead of text
            {

                for (int j0 = 0; j0 < FixedFrequency.Count - 1; j0++)
                {
                    decimal nextValue = Convert.ToDecimal(FixedFrequency[j0 + 1], CultureInfo.GetCultureInfo("en-US"));
                    if (Convert.ToDecimal(FixedFrequency[j0], CultureInfo.GetCultureInfo("en-US")) > nextValue)
                    {
                        swap = FixedFrequency[j0];
                        FixedFrequency[j0] = FixedFrequency[j0 + 1];
                        FixedFrequency[j0 + 1] = swap;
                    }
                }
            }
            base.FrequencyStability.Clear();
            base.TemperatureRange.Clear();
            // The temperature range list is built only from restriction entries, not from the
            // records, as a union without repeats across all entries. The stabilities named in
            // restrictions are gathered the same way.
            for (int i = 0; i < this._restrictions.Count; i++)               // filter out option lists based on the restriction entries in the db
            {
                restrictionStability = ParameterConverter.ConvertFrequencyStability(this._restrictions[i].FrequencyStability);
                restrictionTemperature = ParameterConverter.ConvertTemperatureRange(this._restrictions[i].TemperatureRange);
                for (j = 0; j < restrictionTemperature.Count; j++)
                {
                    if (!base.TemperatureRange.Contains(restrictionTemperature[j]))
                    {
                        base.TemperatureRange.Add(restrictionTemperature[j]);
                    }
                }
                for (j = 0; j < restrictionStability.Count; j++)
                {
                    if (!restrictedStabilityList.Contains(restrictionStability[j]))
                    {
                        restrictedStabilityList.Add(restrictionStability[j]);
                    }
                }
            }
            // The stability list offered is RemoveExtraElements applied to the stabilities found
            // in records and those named in restrictions.
            base.FrequencyStability = CoreFunctions.RemoveExtraElements(availableStabilityList, restrictedStabilityList);
            // Drive strengths are plain strings gathered from all records without repeats and
            // sorted with the default string comparer. Empty or null keys are dropped, and each
            // remaining key is both the key and the value of its option.
            DriveStrength.Clear();
            driveStrengthKeys = new List<string>();
            for (bufferIndex = 0; bufferIndex < this._buffer.Count; bufferIndex++)
            {
                for (m = 0; m < this._buffer[bufferIndex].DriveStrengthList.Count; m++)
                {
                    if (!driveStrengthKeys.Contains(this._buffer[bufferIndex].DriveStrengthList[m]))
                    {
                        driveStrengthKeys.Add(this._buffer[bufferIndex].DriveStrengthList[m]);
                    }
                }
            }
            driveStrengthKeys.Sort();
            for (k = 0; k < driveStrengthKeys.Count; k++)
            {
                if (!string.IsNullOrEmpty(driveStrengthKeys[k]))
                {
                    DriveStrength.Add(new M_DeviceOption(driveStrengthKeys[k], driveStrengthKeys[k]));
                }
            }
            // The two numeric and first-character sorts below run only when the exclusion setting
            // is NotAllow.
            if (Wrapper.DefinitionNamespace.Definitions.getAllowingExclusion() == ExclusionType.NotAllow)
            {
                for (j = 0; j < FrequencyStability.Count; j++)     // sort by number instead of text
                {

                    for (int j0 = 0; j0 < FrequencyStability.Count - 1; j0++)
                    {
                        // The number is the text after the first character, up to PPM. A value of
                        // the form xNNPPM with NN = 50 yields 50. Every stability value must
                        // contain PPM after at least one character; otherwise Substring gets a
                        // negative length and throws.
                        decimal nextValue = Convert.ToDecimal(FrequencyStability[j0 + 1].Value.Substring(1, FrequencyStability[j0 + 1].Value.IndexOf("PPM") - 1), CultureInfo.GetCultureInfo("en-US"));
                        decimal currentValue = Convert.ToDecimal(FrequencyStability[j0].Value.Substring(1, FrequencyStability[j0].Value.IndexOf("PPM") - 1), CultureInfo.GetCultureInfo("en-US"));
                        if (currentValue > nextValue)
                        {
                            option = FrequencyStability[j0];
                            FrequencyStability[j0] = FrequencyStability[j0 + 1];
                            FrequencyStability[j0 + 1] = option;
                        }
                    }
                }
                for (j = 0; j < TemperatureRange.Count; j++)
                {

                    for (int j0 = 0; j0 < TemperatureRange.Count - 1; j0++)
                    {
                        // Compares only the first character of each key.
                        if (TemperatureRange[j0].Key[0] > TemperatureRange[j0 + 1].Key[0])
                        {
                            option = TemperatureRange[j0];
                            TemperatureRange[j0] = TemperatureRange[j0 + 1];
                            TemperatureRange[j0 + 1] = option;
                        }
                    }
                }
            }
            voltageComparison = new Comparison<M_DeviceOption>(SupplyVoltageComparison);
            base.SupplyVoltage.Sort(voltageComparison);
            temperatureComparison = new Comparison<M_DeviceOption>(TemperatureRangeComparison);
            base.TemperatureRange.Sort(temperatureComparison);
        }

        /// <summary>
        /// Needed for stop filtering
        /// </summary>
        public override void FilterOptions()
        {

        }

        /// <summary>
        /// Generates the part number.
        /// </summary>
        /// <returns></returns>
        public override string GeneratePartNumber()
        {
            string result = Family + "A" + base.SelectedTemperatureRange.Key + SelectedDriveType.Key;

            return result;
        }
        /// <summary>
        /// Get all filled selected options and find matching records.
        /// </summary>
        /// <returns>List of filtered records</returns>
        public List<M_PNDeviceOptions> GetFilteredBuffer(List<KeyValuePair<string, string>> selectedOptions)
        {
            List<M_PNDeviceOptions> filteredBuffer = null;
            List<string> tempDBVals = null;
            bool addThisRecord;
            int i, j;
            int freqCount = 0; int freqListCount = 0;

            filteredBuffer = new List<M_PNDeviceOptions>();

            for (i = 0; i < _buffer.Count; i++)
            {
                addThisRecord = true;
                // A record stays only if, for every selected option, the record's list contains
                // the option's key. With no selected options, every record goes on to the
                // frequency check.
                for (j = 0; j < selectedOptions.Count; j++)
                {
                    // Value names a record field that is read by reflection. It must be a public
                    // instance field holding a List<string>, since GetField does not find
                    // properties and an unknown name leaves null to dereference.
                    tempDBVals = (List<string>)_buffer[i].GetType().GetField(selectedOptions[j].Value).GetValue(_buffer[i]);
                    if (!tempDBVals.Contains(selectedOptions[j].Key))
                    {
                        addThisRecord = false;
                        break;
                    }

                }
                if (!addThisRecord) continue;
                // check whether the record has a fixed or a variable frequency

                if (_buffer[i].Frequency.Contains("-"))     // variable frequency, start value - end value
                {
                    // A frequency containing a dash is a start-end range checked by
                    // CheckFrequencyRange; others are fixed values checked by CheckFrequencyList.
                    // The two counters record how many of each kind matched.
                    if (CheckFrequencyRange(_buffer[i].Frequency))
                    {
                        filteredBuffer.Add(_buffer[i]);
                        freqCount = freqCount + 1;       // add one to the variable frequency counter
                    }
                }
                else         // this frequency is fixed frequency
                {
                    if (CheckFrequencyList(_buffer[i].Frequency))
                    {
                        filteredBuffer.Add(_buffer[i]);
                        freqListCount = freqListCount + 1;   // add one to the fixed frequency counter
                    }
                }
            }

            // When both kinds matched, the range records are dropped and the fixed ones kept. If
            // record A with 10 and record B with 5-20 both pass, only A is returned. The loop runs
            // backwards so removals don't shift entries not yet visited.
            if ((freqCount >= 1) && (freqListCount >= 1))
            {
                for (i = filteredBuffer.Count - 1; i >= 0; i--)
                {
                    if (filteredBuffer[i].Frequency.Contains("-"))
                    {
                        filteredBuffer.Remove(filteredBuffer[i]);
                    }
                }
            }

            return filteredBuffer;
        }

        /// <summary>
        /// Select all options and stop filtering 
        /// </summary>
        /// <param name="dbRecord">record from DB</param>
        public virtual void SelectAllOptionsStopFiltring(M_PNDeviceOptions dbRecord)
        {

            // supply voltage
            if (dbRecord.VoltageList.Count == 1)
            {

                // When the record has exactly one voltage, the selection is written to the field
                // rather than the property. No change handler runs; only the notification is
                // raised.
                this._selectedSupplyVoltage = ParameterConverter.ConvertSupplyVoltage(dbRecord.VoltageList[0]);
                this._selectedSupplyVoltage.IsEnabled = true;

                NotifyPropertyChanged("SelectedSupplyVoltage");
            }


            // GetProgramParametersContainer and GetCheckOrientationParametersBody use this stored
            // id to find the record.
            this._currentDB_RecordID = dbRecord.id;
        }

        /// <summary>
        /// Get all fixed frequency from buffer
        /// </summary>
        /// <returns>Return list of frequencies, or null if the buffer holds a frequency range</returns>
        public virtual List<string> GetAllFixedFrequency(List<M_PNDeviceOptions> buffer)
        {
            int i;
            string[] freqArray = null;
            List<string> freqList = new List<string>();

            for (i = 0; i < buffer.Count; i++)
            {
                // One range anywhere makes the whole result null, even if fixed values came before
                // it.
                if (buffer[i].Frequency.Contains("-"))
                    return null;

                // Splits each record's frequency on CoreFunctions.ListDivider and keeps distinct
                // values in first-seen order. Records 10,20 and 20,30 (separated by the divider)
                // give 10, 20, 30. An empty buffer gives an empty list.
                freqArray = buffer[i].Frequency.Split(CoreFunctions.ListDivider);
                for (int j = 0; j < freqArray.Length; j++)
                {
                    if (!freqList.Contains(freqArray[j]))
                    {
                        freqList.Add(freqArray[j]);
                    }
                }
            }

            return freqList;
        }

    }
}
