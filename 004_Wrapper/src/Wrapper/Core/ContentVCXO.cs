/*
 * Extends the signal-type and pin content model with a VCMO option and carries it through each
 * stage of option handling. SetOptionLists gathers the VCMO and frequency-stability values found
 * in the buffered records. FilterOptions narrows that buffer by every current selection; when a
 * single record remains, SelectAllOptionsStopFiltring copies its single-valued options in. Parse
 * does the reverse of GeneratePartNumber: it fills the selections from a part-number string, while
 * GeneratePartNumber rebuilds that string from them. Most overrides run the base version first and
 * then add the VCMO step.
 */
namespace Wrapper.Core
{
    using System;
    using System.Collections.Generic;
    using LibraryCore.Core;
    using LibraryCore.Models;
    using Wrapper.Helpers;

    public class ContentVCXO : ContentWithSignalType_Pin
    {
        #region Class Variables

        /// <summary>
        /// Holds the current VCMO choice. Clear replaces it with a fresh M_DeviceOption. Parse and
        /// SelectAllOptionsStopFiltring write it directly, so they skip the setter's change
        /// handling.
        /// </summary>
        protected M_DeviceOption _selectedVCMO;
        /// <summary>
        /// This is the backing list for VCMO. The getter creates the list when it is missing, so
        /// reading VCMO never yields null, even after null is assigned.
        /// </summary>
        protected List<M_DeviceOption> _vcmo;

        #endregion Class Variables

        #region Class Properties

        public List<M_DeviceOption> VCMO
        {
            get
            {
                if (this._vcmo == null)
                {
                    this._vcmo = new List<M_DeviceOption>();
                }

                return this._vcmo;
            }
            set
            {
                this._vcmo = value;
                this.NotifyPropertyChanged("VCMO");
            }
        }

        public M_DeviceOption SelectedVCMO
        {
            get
            {
                return this._selectedVCMO;
            }
            set
            {
                // A value is stored only when IsEqual reports a difference, so choosing the same
                // option again raises neither OnVCMOChanged nor a notification.
                if (!this._selectedVCMO.IsEqual(value))
                {
                    this._selectedVCMO = value;
                    this.OnVCMOChanged();
                    this.NotifyPropertyChanged("SelectedVCMO");
                }
            }
        }

        #endregion Class Properties

        #region Class Methods

        /// <summary>
        /// Returns true only when every base check passes and the selected VCMO also passes
        /// CheckKeyValuePair. The VCMO check is skipped once the base check fails.
        /// </summary>
        public override bool AllOptionsAreAlright()
        {
            bool result;
            var baseResult = base.AllOptionsAreAlright();

            if (baseResult)
            {
                if (CoreFunctions.CheckKeyValuePair(this.SelectedVCMO))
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
        /// The SelectedVCMO setter calls this hook after storing the new value. By default it calls
        /// OptionChanged, so a VCMO change is handled like any other option change.
        /// </summary>
        public virtual void OnVCMOChanged()
        {
            this.OptionChanged();
        }

        public override void SetOptionLists()
        {
            List<M_DeviceOption> vcmoList = null;
            List<M_DeviceOption> frequencyStabilityList = null;

            // The base lists are built first. FrequencyStability is then cleared and rebuilt here
            // from the same buffer, so whatever the base left in it is replaced.
            base.SetOptionLists();

            this.VCMO.Clear();
            this.FrequencyStability.Clear();

            vcmoList = new List<M_DeviceOption>();
            frequencyStabilityList = new List<M_DeviceOption>();

            // Each buffered record offers its VCMO and frequency-stability values through
            // TryAddToFilteredCollection. With an empty buffer, both collected lists stay empty.
            for (int i = 0; i < this._buffer.Count; i++)
            {
                CoreFunctions.TryAddToFilteredCollection(vcmoList, ParameterConverter.ConvertVCMO(this._buffer[i].VCMOList));
                CoreFunctions.TryAddToFilteredCollection(frequencyStabilityList, ParameterConverter.ConvertFrequencyStability(this._buffer[i].FrequencyStabilityList));
            }

            // The full list from ParameterConverter and the collected values both go to
            // RemoveExtraElements. Assigning through the VCMO setter raises its notification.
            this.VCMO = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_VCMO_List(), vcmoList);
            this.FrequencyStability = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_FrequencyStability_List(), frequencyStabilityList);
        }

        public override void FilterOptions()
        {
            List<KeyValuePair<string, string>> filteringOptions = null;
            List<M_PNDeviceOptions> filteredBuffer = null;

            // The record ID is cleared at the start of each pass, so an ID from an earlier pass
            // does not carry over.
            this._currentDB_RecordID = "";

            // Each current selection is paired with its buffer property name, and the buffer is
            // filtered on all of these pairs together.
            filteringOptions = new List<KeyValuePair<string, string>>();
            CoreFunctions.AddToFiltringCheck(filteringOptions, this.SelectedFrequencyStability, BufferPropertyNames.FrequencyStability);
            CoreFunctions.AddToFiltringCheck(filteringOptions, this.SelectedTemperatureRange, BufferPropertyNames.TemperatureRange);
            CoreFunctions.AddToFiltringCheck(filteringOptions, this.SelectedSupplyVoltage, BufferPropertyNames.Voltage);
            CoreFunctions.AddToFiltringCheck(filteringOptions, this.SelectedPackageSize, BufferPropertyNames.PackageSize);
            CoreFunctions.AddToFiltringCheck(filteringOptions, this.SelectedFeaturePin, BufferPropertyNames.FeaturePin);
            CoreFunctions.AddToFiltringCheck(filteringOptions, this.SelectedSignallingType, BufferPropertyNames.OutputDriverType);
            CoreFunctions.AddToFiltringCheck(filteringOptions, this.SelectedVCMO, BufferPropertyNames.VCMO);
            CoreFunctions.AddToFiltringCheck(filteringOptions, this.SelectedDriveStrength, BufferPropertyNames.DriveStrength);

            filteredBuffer = this.GetFilteredBuffer(filteringOptions);

            // Exactly one matching record fixes the options from it, and zero matches throws
            // DBRowsNotFound. Two or more matches leave the selections as they are, so the user
            // can keep choosing.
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
            base.SelectAllOptionsStopFiltring(dbRecord);

            // A list with exactly one value becomes the choice; an empty list or one with several
            // values leaves the selection untouched. The backing field is written directly, so no
            // OnVCMOChanged or OptionChanged runs here.
            if (dbRecord.FrequencyStabilityList.Count == 1)
            {
                this._selectedFrequencyStability = ParameterConverter.ConvertFrequencyStability(dbRecord.FrequencyStabilityList[0]);
                this._selectedFrequencyStability.IsEnabled = true;
                this.NotifyPropertyChanged("SelectedFrequencyStability");
            }

            if (dbRecord.VCMOList.Count == 1)
            {
                this._selectedVCMO = ParameterConverter.ConvertVCMO(dbRecord.VCMOList[0]);
                this._selectedVCMO.IsEnabled = true;
                this.NotifyPropertyChanged("SelectedVCMO");
            }
        }

        /// <summary>
        /// Each parameter has its own try block, so a bad field is recorded in ContentErrors and
        /// the others still parse. A key missing from parseResult throws KeyNotFoundException,
        /// which is recorded the same way.
        /// </summary>
        public override void Parse(string partnumber)
        {
            Dictionary<ParameterName, string> parseResult = ParseWorker.ParsePartnumber(partnumber);

            // Errors from an earlier parse are dropped, so ContentErrors reflects only this part
            // number.
            this.ContentErrors.Clear();

            try
            {
                // Temperature range is accepted only if it is already in the available
                // TemperatureRange list. Otherwise a fixed exception is recorded and the previous
                // selection stays.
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
                // Drive strength is resolved against the current DriveStrength list, not converted
                // on its own.
                this._selectedDriveStrength = ParameterConverter.ConvertDriveStrength(this.DriveStrength, parseResult[ParameterName.DriveStrength]);
                this.NotifyPropertyChanged("SelectedDriveStrength");
            }
            catch (Exception exceptionDriveStrength)
            {
                this.ContentErrors.Add(exceptionDriveStrength);
            }

            try
            {
                // Frequency stability must also appear in the available list. Package size,
                // voltage, feature pin, signalling type and VCMO below are stored as converted,
                // without a list check.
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
                // A decimal comma becomes a point, so "25,000000" turns into "25.000000", which
                // the en-US parse then reads as 25.000000.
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
                    // A failed conversion sets Frequency to 0 and discards any earlier value, so
                    // the finally block can flag it.
                    this.Frequency = 0;
                }
                finally
                {
                    // Zero counts as invalid, whether it came from a failed conversion or from the
                    // string itself. The exception raised inside finally reaches the outer catch
                    // and is recorded, and no Frequency notification is raised.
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
            // Keeps the first 10 characters of the base part number. A base result shorter than 10
            // characters makes Substring throw ArgumentOutOfRangeException.
            string result = base.GeneratePartNumber().Substring(0, 10);

            // Example: with keys S, P, F, V, E, C and a frequency of 100, this appends
            // "SPF-VEC100.000000". The en-US culture keeps a point as the separator whatever the
            // machine's locale.
            result = result + this.SelectedSignallingType.Key + this.SelectedPackageSize.Key + this.SelectedFrequencyStability.Key + "-" + this.SelectedSupplyVoltage.Key + this.SelectedFeaturePin.Key + this.SelectedVCMO.Key
                + this.Frequency.ToString("F6", System.Globalization.CultureInfo.GetCultureInfo("en-US"));

            return result;
        }

        public override void Clear()
        {
            // Base state is reset first and then the VCMO choice is emptied. The VCMO list itself
            // is not cleared here.
            base.Clear();
            this._selectedVCMO = new M_DeviceOption();
        }

        #endregion Class Methods
    }
}
