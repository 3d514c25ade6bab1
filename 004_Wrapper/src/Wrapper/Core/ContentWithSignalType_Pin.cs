/*
 * Adds a feature-pin option to the signalling-type content model and keeps that option in step
 * with the record buffer. SetOptionLists fills the FeaturePin and SignallingType lists from the
 * buffered records. FilterOptions narrows the buffer by the current selections, and when exactly
 * one record is left, SelectAllOptionsStopFiltring copies that record's values in. Parse works the
 * other way, splitting a part number and setting each selection separately, while
 * GeneratePartNumber joins the selection keys and the frequency back into a string. Parse collects
 * its failures in ContentErrors instead of throwing them.
 */
using LibraryCore.Core;
using LibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Wrapper.Core
{
    public class ContentWithSignalType_Pin : ContentWithSignalType
    {
        /// <summary>
        /// The setter calls IsEqual on this field, so the field needs to hold an object before the
        /// setter is used. Clear puts a fresh empty option here.
        /// </summary>
        protected M_DeviceOption _selectedFeaturePin;
        protected List<M_DeviceOption> _featurePin;
        /// <summary>
        /// The list is created on first read, so SetOptionLists can call Clear without a null
        /// check. Assigning a new list raises PropertyChanged for FeaturePin.
        /// </summary>
        public List<M_DeviceOption> FeaturePin
        {
            get
            {
                if (_featurePin == null)
                {
                    _featurePin = new List<M_DeviceOption>();
                }
                return _featurePin;
            }
            set
            {
                _featurePin = value;
                NotifyPropertyChanged(@"FeaturePin");
            }
        }
        public M_DeviceOption SelectedFeaturePin
        {
            get
            {
                return this._selectedFeaturePin;
            }
            set
            {
                // When IsEqual reports the new value as equal, nothing happens. Otherwise the
                // field is replaced, OnFeaturePinChanged runs, and then PropertyChanged fires.
                if (!(_selectedFeaturePin.IsEqual(value)))
                {
                    _selectedFeaturePin = value;
                    this.OnFeaturePinChanged();
                    this.NotifyPropertyChanged("SelectedFeaturePin");
                }
            }
        }
        /// <summary>
        /// Returns true only when the inherited checks pass and CheckKeyValuePair also accepts the
        /// selected feature pin. A false from the base returns at once.
        /// </summary>
        public override bool AllOptionsAreAlright()
        {
            if (base.AllOptionsAreAlright())
            {
                if (CoreFunctions.CheckKeyValuePair(this.SelectedFeaturePin))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// This virtual hook lets subclasses react to a pin change; by default it runs
        /// OptionChanged.
        /// </summary>
        public virtual void OnFeaturePinChanged()
        {
            this.OptionChanged();
        }
        /// <summary>
        /// The base lists are built first; then the pin list is cleared and both the pin and
        /// signalling lists are rebuilt from the same buffer.
        /// </summary>
        public override void SetOptionLists()
        {
            List<M_DeviceOption> featurePin = null;
            List<M_DeviceOption> signallingType = null;
            base.SetOptionLists();
            FeaturePin.Clear();
            featurePin = new List<M_DeviceOption>();
            signallingType = new List<M_DeviceOption>();
            // Each buffered record adds its converted feature pins and output driver types through
            // TryAddToFilteredCollection.
            for (int i = 0; i < _buffer.Count; i++)
            {
                CoreFunctions.TryAddToFilteredCollection(featurePin, ParameterConverter.ConvertFeaturePin(_buffer[i].FeaturePinList));
                CoreFunctions.TryAddToFilteredCollection(signallingType, ParameterConverter.ConvertSignallingType(_buffer[i].OutputDriverTypeList));
            }
            // The collected options are passed to RemoveExtraElements together with the full lists
            // from ParameterConverter. Assigning the results through the properties raises
            // PropertyChanged for both lists.
            this.FeaturePin = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_FeaturePin_List(), featurePin);
            this.SignallingType = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_SignallingType_List(), signallingType);
        }
        public override void FilterOptions()
        {
            List<System.Collections.Generic.KeyValuePair<string, string>> listOfPropertyToCheck = null;
            List<Wrapper.Helpers.M_PNDeviceOptions> filteredBuffer = null;
            _currentDB_RecordID = "";
            // Seven selections are offered to AddToFiltringCheck, each paired with its buffer
            // property name: stability, temperature, voltage, package, feature pin, signalling
            // type and drive strength.
            listOfPropertyToCheck = new List<System.Collections.Generic.KeyValuePair<string, string>>();
            CoreFunctions.AddToFiltringCheck(listOfPropertyToCheck, base.SelectedFrequencyStability, Wrapper.Helpers.BufferPropertyNames.FrequencyStability);
            CoreFunctions.AddToFiltringCheck(listOfPropertyToCheck, base.SelectedTemperatureRange, Wrapper.Helpers.BufferPropertyNames.TemperatureRange);
            CoreFunctions.AddToFiltringCheck(listOfPropertyToCheck, base.SelectedSupplyVoltage, Wrapper.Helpers.BufferPropertyNames.Voltage);
            CoreFunctions.AddToFiltringCheck(listOfPropertyToCheck, base.SelectedPackageSize, Wrapper.Helpers.BufferPropertyNames.PackageSize);
            CoreFunctions.AddToFiltringCheck(listOfPropertyToCheck, this.SelectedFeaturePin, Wrapper.Helpers.BufferPropertyNames.FeaturePin);
            CoreFunctions.AddToFiltringCheck(listOfPropertyToCheck, this.SelectedSignallingType, Wrapper.Helpers.BufferPropertyNames.OutputDriverType);
            CoreFunctions.AddToFiltringCheck(listOfPropertyToCheck, base.SelectedDriveStrength, Wrapper.Helpers.BufferPropertyNames.DriveStrength);
            filteredBuffer = this.GetFilteredBuffer(listOfPropertyToCheck);
            // One matching record fixes every option from that record. No match throws
            // DBRowsNotFound. Two or more matches leave the selections as they are.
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
        /// The base fills its own options first. The feature pin is set, and marked enabled, only
        /// when the record lists exactly one pin. Because the field is written directly,
        /// OnFeaturePinChanged does not run; only PropertyChanged is raised.
        /// </summary>
        public override void SelectAllOptionsStopFiltring(Wrapper.Helpers.M_PNDeviceOptions dbRecord)
        {
            base.SelectAllOptionsStopFiltring(dbRecord);
            if (dbRecord.FeaturePinList.Count == 1)
            {
                _selectedFeaturePin = ParameterConverter.ConvertFeaturePin(dbRecord.FeaturePinList[0]);
                _selectedFeaturePin.IsEnabled = true;
                NotifyPropertyChanged("SelectedFeaturePin");
            }
        }
        /// <summary>
        /// Each parameter is handled in its own try block, so a bad value is recorded in
        /// ContentErrors while the remaining parameters are still set. A key missing from
        /// parsedData throws KeyNotFoundException, which ends up in ContentErrors as well.
        /// </summary>
        public override void Parse(string partnumber)
        {
            System.Collections.Generic.Dictionary<ParameterName, string> parsedData = ParseWorker.ParsePartnumber(partnumber);
            // The error list is cleared first, so afterwards it holds only the failures from this
            // call.
            ContentErrors.Clear();
            try
            {
                // Temperature range and frequency stability are accepted only if the converted
                // value is already in the current option list. Otherwise the matching
                // ParameterConverter exception is recorded.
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
                // list instead of being checked with ListContainsOption.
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
                // Package, voltage, feature pin and signalling type come straight from their
                // converters with no list check. They are written to the fields, which bypasses
                // the property setters.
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
                // A comma decimal separator is turned into a point, so "24,5" parses as 24.5 under
                // the en-US culture.
                if (parsedData[ParameterName.Frequency].Contains(","))
                {
                    parsedData[ParameterName.Frequency] = parsedData[ParameterName.Frequency].Replace(",", ".");
                }
                try
                {
                    try
                    {
                        // If the conversion fails, Frequency is set to 0 and no exception escapes
                        // at this point.
                        this.Frequency = Convert.ToDecimal(parsedData[ParameterName.Frequency], CultureInfo.GetCultureInfo("en-US"));
                    }
                    catch (Exception)
                    {
                        this.Frequency = 0;
                    }
                }
                finally
                {
                    // The finally block turns a zero Frequency, whether it came from a failed
                    // conversion or a parsed "0", into an "Invalid Frequency" exception. The outer
                    // catch records that exception, and the Frequency notification is skipped.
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
            // Only the first ten characters of the base part number are kept, so the base result
            // needs at least ten characters or Substring throws ArgumentOutOfRangeException.
            string result = base.GeneratePartNumber().Substring(0, 10);
            // The keys follow in this order: signalling type, package, stability, "-", voltage,
            // feature pin, then the frequency with six decimals in en-US form. For example, 156.25
            // becomes "156.250000".
            result += (this.SelectedSignallingType.Key + base.SelectedPackageSize.Key + base.SelectedFrequencyStability.Key + "-" + base.SelectedSupplyVoltage.Key + this.SelectedFeaturePin.Key + this.Frequency.ToString(@"F6", CultureInfo.GetCultureInfo("en-US")));
            return result;
        }
        /// <summary>
        /// After the base reset, the feature pin gets a new empty option, written to the field
        /// without raising PropertyChanged.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            this._selectedFeaturePin = new LibraryCore.Models.M_DeviceOption();
        }
    }
}
