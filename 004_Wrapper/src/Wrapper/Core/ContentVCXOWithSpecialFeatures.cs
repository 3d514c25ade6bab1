/*
 * Layers a special-feature option on top of the VCXO content model, following the same pattern the
 * parent uses for VCMO. SetOptionLists, FilterOptions and SelectAllOptionsStopFiltring each run
 * the parent's step and then add the special-feature values to the lists, the filter pairs and the
 * single-record selection. Parse fully replaces the parent's version rather than calling it, and
 * reads the special feature alongside the other fields. GeneratePartNumber trims the parent's
 * string and inserts the special-feature key right after the family prefix.
 */
namespace Wrapper.Core
{
    using System;
    using System.Collections.Generic;
    using LibraryCore.Core;
    using LibraryCore.Models;
    using Wrapper.Helpers;

    public class ContentVCXOWithSpecialFeatures : ContentVCXO
    {
        #region Class Variables

        /// <summary>
        /// Holds the current special-feature choice. Clear resets it to an empty option. Parse and
        /// SelectAllOptionsStopFiltring assign it without going through the setter.
        /// </summary>
        protected M_DeviceOption _selectedSpecialFeature;
        /// <summary>
        /// This is the backing list for SpecialFeature. It is created on first read, so the getter
        /// never returns null, even after null is assigned.
        /// </summary>
        protected List<M_DeviceOption> _specialFeature;

        #endregion
        #region Class Properties

        public List<M_DeviceOption> SpecialFeature
        {
            get
            {
                if (this._specialFeature == null)
                {
                    this._specialFeature = new List<M_DeviceOption>();
                }

                return this._specialFeature;
            }
            set
            {
                this._specialFeature = value;
                this.NotifyPropertyChanged("SpecialFeature");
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
                // The value is stored only when IsEqual reports a difference. Selecting the
                // current option again therefore triggers no OnSpecialFeatureChanged and no
                // notification.
                if (!this._selectedSpecialFeature.IsEqual(value))
                {
                    this._selectedSpecialFeature = value;
                    this.OnSpecialFeatureChanged();
                    this.NotifyPropertyChanged("SelectedSpecialFeature");
                }
            }
        }

        #endregion
        #region Class Methods

        /// <summary>
        /// Returns true only when the parent checks, including VCMO, pass and the special feature
        /// also passes CheckKeyValuePair.
        /// </summary>
        public override bool AllOptionsAreAlright()
        {
            bool result;
            var baseResult = base.AllOptionsAreAlright();

            if (baseResult)
            {
                if (CoreFunctions.CheckKeyValuePair(this.SelectedSpecialFeature))
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// The SelectedSpecialFeature setter calls this after storing the value. By default it
        /// calls OptionChanged, like the other option hooks.
        /// </summary>
        public virtual void OnSpecialFeatureChanged()
        {
            this.OptionChanged();
        }

        public override void SetOptionLists()
        {
            List<M_DeviceOption> specialFeatureList = null;
            List<M_DeviceOption> frequencyStabilityList = null;

            // The parent has already rebuilt VCMO and FrequencyStability from the buffer.
            // FrequencyStability is cleared and rebuilt here a second time from the same records.
            base.SetOptionLists();

            this.SpecialFeature.Clear();
            this.FrequencyStability.Clear();

            specialFeatureList = new List<M_DeviceOption>();
            frequencyStabilityList = new List<M_DeviceOption>();

            // Every buffered record adds its special-feature and frequency-stability values. An
            // empty buffer yields empty lists.
            for (int i = 0; i < this._buffer.Count; i++)
            {
                CoreFunctions.TryAddToFilteredCollection(specialFeatureList, ParameterConverter.ConvertSpecialFeature(this._buffer[i].SpecialFeatureList));
                CoreFunctions.TryAddToFilteredCollection(frequencyStabilityList, ParameterConverter.ConvertFrequencyStability(this._buffer[i].FrequencyStabilityList));
            }

            // Assigning through the setters replaces the lists and raises the SpecialFeature
            // notification.
            this.SpecialFeature = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_SpecialFeature_List(), specialFeatureList);
            this.FrequencyStability = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_FrequencyStability_List(), frequencyStabilityList);
        }

        public override void FilterOptions()
        {
            List<KeyValuePair<string, string>> filteringOptions = null;
            List<M_PNDeviceOptions> filteredBuffer = null;

            // The record ID is reset before filtering, so a record chosen by an earlier pass is
            // not kept.
            this._currentDB_RecordID = "";

            // The filter pairs match the parent's set plus the special feature. A record must
            // agree with every selected option to survive.
            filteringOptions = new List<KeyValuePair<string, string>>();
            CoreFunctions.AddToFiltringCheck(filteringOptions, this.SelectedFrequencyStability, BufferPropertyNames.FrequencyStability);
            CoreFunctions.AddToFiltringCheck(filteringOptions, this.SelectedTemperatureRange, BufferPropertyNames.TemperatureRange);
            CoreFunctions.AddToFiltringCheck(filteringOptions, this.SelectedSupplyVoltage, BufferPropertyNames.Voltage);
            CoreFunctions.AddToFiltringCheck(filteringOptions, this.SelectedPackageSize, BufferPropertyNames.PackageSize);
            CoreFunctions.AddToFiltringCheck(filteringOptions, this.SelectedFeaturePin, BufferPropertyNames.FeaturePin);
            CoreFunctions.AddToFiltringCheck(filteringOptions, this.SelectedSignallingType, BufferPropertyNames.OutputDriverType);
            CoreFunctions.AddToFiltringCheck(filteringOptions, this.SelectedSpecialFeature, BufferPropertyNames.SpecialFeature);
            CoreFunctions.AddToFiltringCheck(filteringOptions, this.SelectedVCMO, BufferPropertyNames.VCMO);
            CoreFunctions.AddToFiltringCheck(filteringOptions, this.SelectedDriveStrength, BufferPropertyNames.DriveStrength);

            filteredBuffer = this.GetFilteredBuffer(filteringOptions);

            // One match selects everything from that record, and none throws DBRowsNotFound.
            // Several matches keep the current selections open.
            if (filteredBuffer.Count == 1)
            {
                this.SelectAllOptionsStopFiltring(filteredBuffer[0]);
            }
            else if (filteredBuffer.Count == 0)
            {
                //DB rows was not found
                throw CoreFunctions.DBRowsNotFound;
            }
        }

        public override void SelectAllOptionsStopFiltring(M_PNDeviceOptions dbRecord)
        {
            // The parent has already handled frequency stability and VCMO. Frequency stability is
            // set again here the same way.
            base.SelectAllOptionsStopFiltring(dbRecord);

            if (dbRecord.FrequencyStabilityList.Count == 1)
            {
                this._selectedFrequencyStability = ParameterConverter.ConvertFrequencyStability(dbRecord.FrequencyStabilityList[0]);
                this._selectedFrequencyStability.IsEnabled = true;
                this.NotifyPropertyChanged("SelectedFrequencyStability");
            }

            // The special feature is taken only when the record lists exactly one value. The field
            // is written directly, so OnSpecialFeatureChanged is not called.
            if (dbRecord.SpecialFeatureList.Count == 1)
            {
                this._selectedSpecialFeature = ParameterConverter.ConvertSpecialFeature(dbRecord.SpecialFeatureList[0]);
                this._selectedSpecialFeature.IsEnabled = true;
                this.NotifyPropertyChanged("SelectedSpecialFeature");
            }
        }

        /// <summary>
        /// Every field is parsed in its own try block, so one bad or missing field adds an entry to
        /// ContentErrors without stopping the rest.
        /// </summary>
        public override void Parse(string partnumber)
        {
            Dictionary<ParameterName, string> parseResult = ParseWorker.ParsePartnumber(partnumber);

            // Errors from the previous parse are cleared first.
            this.ContentErrors.Clear();

            try
            {
                // Temperature range must already be in the available list, or a fixed exception is
                // recorded and the earlier choice stays.
                if (CoreFunctions.ListContainsOption(this.TemperatureRange, ParameterConverter.ConvertTemperatureRange(parseResult[ParameterName.TemperatureRange])) == true)
                {
                    this._selectedTemperatureRange = ParameterConverter.ConvertTemperatureRange(parseResult[ParameterName.TemperatureRange]);
                    this.NotifyPropertyChanged("SelectedTemperatureRange");
                }
                else
                {
                    throw ParameterConverter.TemperatureRange_Exception;
                }
            }
            catch (Exception exceptionTemperatureRange)
            {
                this.ContentErrors.Add(exceptionTemperatureRange);
            }

            try
            {
                // Frequency stability is also checked against the available list. The fields after
                // it are stored as converted, without a list check.
                if (CoreFunctions.ListContainsOption(this.FrequencyStability, ParameterConverter.ConvertFrequencyStability(parseResult[ParameterName.FrequencyStability])) == true)
                {
                    this._selectedFrequencyStability = ParameterConverter.ConvertFrequencyStability(parseResult[ParameterName.FrequencyStability]);
                    this.NotifyPropertyChanged("SelectedFrequencyStability");
                }
                else
                {
                    throw ParameterConverter.FrequencyStability_Exception;
                }
            }
            catch (Exception exceptionFrequencyStability)
            {
                this.ContentErrors.Add(exceptionFrequencyStability);
            }

            try
            {
                this._selectedPackageSize = ParameterConverter.ConvertPackageSize(parseResult[ParameterName.PackageSize]);
                this.NotifyPropertyChanged("SelectedPackageSize");
            }
            catch (Exception exceptionPackageSize)
            {
                this.ContentErrors.Add(exceptionPackageSize);
            }

            try
            {
                this._selectedSupplyVoltage = ParameterConverter.ConvertSupplyVoltage(parseResult[ParameterName.SupplyVoltage]);
                this.NotifyPropertyChanged("SelectedSupplyVoltage");
            }
            catch (Exception exceptionSupplyVoltage)
            {
                this.ContentErrors.Add(exceptionSupplyVoltage);
            }

            try
            {
                this._selectedFeaturePin = ParameterConverter.ConvertFeaturePin(parseResult[ParameterName.FeaturePin]);
                this.NotifyPropertyChanged("SelectedFeaturePin");
            }
            catch (Exception exceptionFeaturePin)
            {
                this.ContentErrors.Add(exceptionFeaturePin);
            }

            try
            {
                this._selectedSignallingType = ParameterConverter.ConvertSignallingType(parseResult[ParameterName.SignallingType]);
                this.NotifyPropertyChanged("SelectedSignallingType");
            }
            catch (Exception exceptionSignallingType)
            {
                this.ContentErrors.Add(exceptionSignallingType);
            }

            try
            {
                this._selectedVCMO = ParameterConverter.ConvertVCMO(parseResult[ParameterName.VCMO]);
                this.NotifyPropertyChanged("SelectedVCMO");
            }
            catch (Exception exceptionVCMO)
            {
                this.ContentErrors.Add(exceptionVCMO);
            }

            try
            {
                // The special feature is read from its own parsed field and stored directly,
                // without a list check.
                this._selectedSpecialFeature = ParameterConverter.ConvertSpecialFeature(parseResult[ParameterName.SpecialFeature]);
                this.NotifyPropertyChanged("SelectedSpecialFeature");
            }
            catch (Exception exceptionSpecialFeature)
            {
                this.ContentErrors.Add(exceptionSpecialFeature);
            }

            try
            {
                // A decimal comma is replaced by a point, so "100,5" becomes "100.5" and parses as
                // 100.5 under en-US.
                if (parseResult[ParameterName.Frequency].Contains(","))
                {
                    parseResult[ParameterName.Frequency] = parseResult[ParameterName.Frequency].Replace(",", ".");
                }

                try
                {
                    this.Frequency = System.Convert.ToDecimal(parseResult[ParameterName.Frequency], System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                }
                catch (Exception)
                {
                    // A failed conversion sets Frequency to 0, overwriting any earlier value.
                    this.Frequency = 0;
                }
                finally
                {
                    // A zero frequency, parsed or failed, raises "Invalid Frequency" from inside
                    // finally. The outer catch records it, and no Frequency notification is sent.
                    if (this.Frequency == 0)
                    {
                        throw new Exception("Invalid Frequency");
                    }

                    this.NotifyPropertyChanged("Frequency");
                }
            }
            catch (Exception exceptionFrequency)
            {
                this.ContentErrors.Add(exceptionFrequency);
            }
        }

        public override string GeneratePartNumber()
        {
            // The parent's full part number is built and then cut to 9 characters. The parent's
            // version reads every VCMO and frequency key, so those selections must be usable even
            // though most of that text is discarded.
            string result = base.GeneratePartNumber();
            // The parent keeps the first 10 characters of its own base, so these 9 are that base's
            // first 9. The special-feature key takes the tenth position.
            result = result.Substring(0, 9);
            // Example: with special key A, keys S, P, F, V, E, C and a frequency of 100, the first
            // 9 characters are followed by "ASPF-VEC100.000000".
            result = result + this.SelectedSpecialFeature.Key + this.SelectedSignallingType.Key + this.SelectedPackageSize.Key + this.SelectedFrequencyStability.Key + "-" + this.SelectedSupplyVoltage.Key +
                this.SelectedFeaturePin.Key + this.SelectedVCMO.Key + this.Frequency.ToString("F6", System.Globalization.CultureInfo.GetCultureInfo("en-US"));

            return result;
        }

        public override void Clear()
        {
            // The parent chain resets its state, including VCMO, and then the special-feature
            // choice is emptied. The SpecialFeature list is left as it is.
            base.Clear();
            this._selectedSpecialFeature = new M_DeviceOption();
        }

        #endregion
    }
}
