/*
 * Extends the feature-pin model with a special-feature option that is handled the same way.
 * SetOptionLists and SelectAllOptionsStopFiltring call the feature-pin versions first and then
 * deal with the special feature. FilterOptions and Parse replace the parent versions completely:
 * they repeat every feature-pin step and add the special feature as one more filter and parse
 * step. GeneratePartNumber writes the special-feature key where the feature-pin model writes a
 * hyphen.
 */
using LibraryCore.Core;
using LibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Wrapper.Core
{
    public class ContentWithSignalType_PinAndSpecialFeatures : ContentWithSignalType_Pin
    {
        /// <summary>
        /// The setter calls IsEqual on this field, so the field must hold an object before the
        /// setter is used; Clear supplies a fresh empty option.
        /// </summary>
        protected M_DeviceOption _selectedSpecialFeature;
        protected List<M_DeviceOption> _specialFeature;
        /// <summary>
        /// The list is created on first read so SetOptionLists can clear it without a null check.
        /// Assigning a new list raises PropertyChanged for SpecialFeature.
        /// </summary>
        public List<M_DeviceOption> SpecialFeature
        {
            get
            {
                if (_specialFeature == null)
                {
                    _specialFeature = new List<M_DeviceOption>();
                }
                return _specialFeature;
            }
            set
            {
                _specialFeature = value;
                NotifyPropertyChanged(@"SpecialFeature");
            }
        }
        public M_DeviceOption SelectedSpecialFeature
        {
            get
            {
                return this._selectedSpecialFeature;
            }
            set
            {
                // When IsEqual reports the value as equal, nothing happens. Otherwise the field is
                // replaced, OnSpecialFeatureChanged runs, and then PropertyChanged fires.
                if (!(_selectedSpecialFeature.IsEqual(value)))
                {
                    _selectedSpecialFeature = value;
                    this.OnSpecialFeatureChanged();
                    this.NotifyPropertyChanged("SelectedSpecialFeature");
                }
            }
        }
        /// <summary>
        /// Returns true only when the feature-pin checks, including the base checks, pass and
        /// CheckKeyValuePair also accepts the special feature.
        /// </summary>
        public override bool AllOptionsAreAlright()
        {
            if (base.AllOptionsAreAlright())
            {
                if (CoreFunctions.CheckKeyValuePair(this.SelectedSpecialFeature))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// This overridable hook handles special-feature changes; by default it calls
        /// OptionChanged.
        /// </summary>
        public virtual void OnSpecialFeatureChanged()
        {
            this.OptionChanged();
        }
        /// <summary>
        /// base.SetOptionLists already builds the pin and signalling lists. This method then builds
        /// the special-feature list and rebuilds the signalling list from the same buffer.
        /// </summary>
        public override void SetOptionLists()
        {
            List<M_DeviceOption> specialFeature = null;
            List<M_DeviceOption> signallingType = null;
            base.SetOptionLists();
            SpecialFeature.Clear();
            specialFeature = new List<M_DeviceOption>();
            signallingType = new List<M_DeviceOption>();
            for (int i = 0; i < _buffer.Count; i++)
            {
                // Every buffered record adds its converted special features and output driver
                // types.
                CoreFunctions.TryAddToFilteredCollection(specialFeature, ParameterConverter.ConvertSpecialFeature(_buffer[i].SpecialFeatureList));
                CoreFunctions.TryAddToFilteredCollection(signallingType, ParameterConverter.ConvertSignallingType(_buffer[i].OutputDriverTypeList));
            }
            // Both collected lists are passed with the full ParameterConverter lists to
            // RemoveExtraElements. The results are assigned through the properties, which raises
            // PropertyChanged.
            this.SpecialFeature = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_SpecialFeature_List(), specialFeature);
            this.SignallingType = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_SignallingType_List(), signallingType);
        }
        /// <summary>
        /// This method does not call the feature-pin FilterOptions; it builds the whole check list
        /// itself. A filter added to the parent therefore has to be added here as well.
        /// </summary>
        public override void FilterOptions()
        {
            List<System.Collections.Generic.KeyValuePair<string, string>> listOfPropertyToCheck = null;
            List<Wrapper.Helpers.M_PNDeviceOptions> filteredBuffer = null;
            _currentDB_RecordID = "";
            listOfPropertyToCheck = new List<System.Collections.Generic.KeyValuePair<string, string>>();
            // Eight selections are offered: the seven from the feature-pin model plus the special
            // feature, which sits between feature pin and signalling type.
            CoreFunctions.AddToFiltringCheck(listOfPropertyToCheck, base.SelectedFrequencyStability, Wrapper.Helpers.BufferPropertyNames.FrequencyStability);
            CoreFunctions.AddToFiltringCheck(listOfPropertyToCheck, base.SelectedTemperatureRange, Wrapper.Helpers.BufferPropertyNames.TemperatureRange);
            CoreFunctions.AddToFiltringCheck(listOfPropertyToCheck, base.SelectedSupplyVoltage, Wrapper.Helpers.BufferPropertyNames.Voltage);
            CoreFunctions.AddToFiltringCheck(listOfPropertyToCheck, base.SelectedPackageSize, Wrapper.Helpers.BufferPropertyNames.PackageSize);
            CoreFunctions.AddToFiltringCheck(listOfPropertyToCheck, this.SelectedFeaturePin, Wrapper.Helpers.BufferPropertyNames.FeaturePin);
            CoreFunctions.AddToFiltringCheck(listOfPropertyToCheck, this.SelectedSpecialFeature, Wrapper.Helpers.BufferPropertyNames.SpecialFeature);
            CoreFunctions.AddToFiltringCheck(listOfPropertyToCheck, this.SelectedSignallingType, Wrapper.Helpers.BufferPropertyNames.OutputDriverType);
            CoreFunctions.AddToFiltringCheck(listOfPropertyToCheck, base.SelectedDriveStrength, Wrapper.Helpers.BufferPropertyNames.DriveStrength);
            filteredBuffer = this.GetFilteredBuffer(listOfPropertyToCheck);
            // Exactly one match selects all of that record's options. No match throws
            // DBRowsNotFound. More than one match leaves the selections unchanged.
            if (filteredBuffer.Count == 1)
            {
                this.SelectAllOptionsStopFiltring(filteredBuffer[0]);
            }
            else if (filteredBuffer.Count == 0)
            {
                throw CoreFunctions.DBRowsNotFound;
            }
        }
        /// <summary>
        /// The chain up through the feature-pin version runs first. The special feature is set, and
        /// enabled, only when the record lists exactly one. It is written to the field, so
        /// OnSpecialFeatureChanged is not triggered.
        /// </summary>
        public override void SelectAllOptionsStopFiltring(Wrapper.Helpers.M_PNDeviceOptions dbRecord)
        {
            base.SelectAllOptionsStopFiltring(dbRecord);
            if (dbRecord.SpecialFeatureList.Count == 1)
            {
                _selectedSpecialFeature = ParameterConverter.ConvertSpecialFeature(dbRecord.SpecialFeatureList[0]);
                _selectedSpecialFeature.IsEnabled = true;
                NotifyPropertyChanged("SelectedSpecialFeature");
            }
        }
        /// <summary>
        /// This repeats the feature-pin parse step by step instead of calling it, and adds a
        /// special-feature step before the frequency step. Each step has its own try block, so one
        /// failure is recorded in ContentErrors while the other steps still run.
        /// </summary>
        public override void Parse(string partnumber)
        {
            System.Collections.Generic.Dictionary<ParameterName, string> parsedData = ParseWorker.ParsePartnumber(partnumber);
            // Clearing first leaves only this call's errors in the list.
            ContentErrors.Clear();
            try
            {
                // Temperature range and stability must already be in their option lists; otherwise
                // the matching ParameterConverter exception is recorded.
                if (CoreFunctions.ListContainsOption(base.TemperatureRange, ParameterConverter.ConvertTemperatureRange(parsedData[ParameterName.TemperatureRange])))
                {
                    _selectedTemperatureRange = ParameterConverter.ConvertTemperatureRange(parsedData[ParameterName.TemperatureRange]);
                    base.NotifyPropertyChanged("SelectedTemperatureRange");
                }
                else throw ParameterConverter.TemperatureRange_Exception;
            }
            catch (Exception ex_tr)
            {
                ContentErrors.Add(ex_tr);
            }
            try
            {
                // Drive strength is resolved by its converter against the current DriveStrength
                // list.
                _selectedDriveStrength = ParameterConverter.ConvertDriveStrength(base.DriveStrength, parsedData[ParameterName.DriveStrength]);
                NotifyPropertyChanged("SelectedDriveStrength");
            }
            catch (Exception ex_ds)
            {
                ContentErrors.Add(ex_ds);
            }
            try
            {
                if (CoreFunctions.ListContainsOption(base.FrequencyStability, ParameterConverter.ConvertFrequencyStability(parsedData[ParameterName.FrequencyStability])))
                {
                    _selectedFrequencyStability = ParameterConverter.ConvertFrequencyStability(parsedData[ParameterName.FrequencyStability]);
                    base.NotifyPropertyChanged("SelectedFrequencyStability");
                }
                else throw ParameterConverter.FrequencyStability_Exception;
            }
            catch (Exception ex_fs)
            {
                ContentErrors.Add(ex_fs);
            }
            try
            {
                // Package, voltage, feature pin, signalling type and special feature are taken
                // straight from their converters and written to the fields, which bypasses the
                // setters.
                _selectedPackageSize = ParameterConverter.ConvertPackageSize(parsedData[ParameterName.PackageSize]);
                NotifyPropertyChanged("SelectedPackageSize");
            }
            catch (Exception ex_ps)
            {
                ContentErrors.Add(ex_ps);
            }
            try
            {
                _selectedSupplyVoltage = ParameterConverter.ConvertSupplyVoltage(parsedData[ParameterName.SupplyVoltage]);
                NotifyPropertyChanged("SelectedSupplyVoltage");
            }
            catch (Exception ex_sv)
            {
                ContentErrors.Add(ex_sv);
            }
            try
            {
                _selectedFeaturePin = ParameterConverter.ConvertFeaturePin(parsedData[ParameterName.FeaturePin]);
                NotifyPropertyChanged("SelectedFeaturePin");
            }
            catch (Exception ex_fp)
            {
                ContentErrors.Add(ex_fp);
            }
            try
            {
                _selectedSignallingType = ParameterConverter.ConvertSignallingType(parsedData[ParameterName.SignallingType]);
                NotifyPropertyChanged("SelectedSignallingType");
            }
            catch (Exception ex_st)
            {
                ContentErrors.Add(ex_st);
            }
            try
            {
                // A missing SpecialFeature entry makes the dictionary lookup throw
                // KeyNotFoundException, which is caught and recorded like the other steps.
                _selectedSpecialFeature = ParameterConverter.ConvertSpecialFeature(parsedData[ParameterName.SpecialFeature]);
                NotifyPropertyChanged("SelectedSpecialFeature");
            }
            catch (Exception ex_sf)
            {
                ContentErrors.Add(ex_sf);
            }
            try
            {
                // Commas are turned into points before the en-US conversion, so "100,5" yields
                // 100.5.
                if (parsedData[ParameterName.Frequency].Contains(","))
                {
                    parsedData[ParameterName.Frequency] = parsedData[ParameterName.Frequency].Replace(",", ".");
                }
                try
                {
                    try
                    {
                        // If the conversion throws, Frequency is set to 0 so the finally check
                        // reports the problem.
                        this.Frequency = Convert.ToDecimal(parsedData[ParameterName.Frequency], CultureInfo.GetCultureInfo("en-US"));
                    }
                    catch (Exception)
                    {
                        this.Frequency = 0;
                    }
                }
                finally
                {
                    // This check runs after either path. A zero value, whether from a failure or a
                    // literal "0", throws "Invalid Frequency"; the outer catch records it and the
                    // Frequency notification is skipped.
                    if (this.Frequency == 0)
                    {
                        throw new Exception("Invalid Frequency");
                    }
                    NotifyPropertyChanged("Frequency");
                }
            }
            catch (Exception _frequency_ex)
            {
                ContentErrors.Add(_frequency_ex);
            }
        }
        public override string GeneratePartNumber()
        {
            // The first ten characters of the base result are kept, which requires at least ten
            // characters, and the rest is rebuilt from the selections.
            string result = base.GeneratePartNumber().Substring(0, 10);
            // The order is signalling type, package, stability, special feature, voltage, feature
            // pin, then the frequency with six decimals in en-US form; for example, 25 becomes
            // "25.000000". Unlike the feature-pin model, there is no hyphen after stability.
            result += (this.SelectedSignallingType.Key + base.SelectedPackageSize.Key + base.SelectedFrequencyStability.Key + this.SelectedSpecialFeature.Key + base.SelectedSupplyVoltage.Key + this.SelectedFeaturePin.Key + this.Frequency.ToString(@"F6", CultureInfo.GetCultureInfo("en-US")));
            return result;
        }
        /// <summary>
        /// After the feature-pin reset, the special feature gets a new empty option, set on the
        /// field without raising PropertyChanged.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            this._selectedSpecialFeature = new LibraryCore.Models.M_DeviceOption();
        }
    }
}
