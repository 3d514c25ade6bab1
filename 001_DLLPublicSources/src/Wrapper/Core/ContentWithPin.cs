/*
 * Extends BaseContent with a feature pin option and carries a device through the part-number
 * cycle. SetOptionLists adds the feature pin list after the base lists. FilterOptions pairs the
 * current selections with record field names and narrows the buffer with GetFilteredBuffer; when
 * exactly one record remains, SelectAllOptionsStopFiltring fixes its id and single-valued options.
 * Parse maps a part number onto the selections and records each failed field in ContentErrors
 * rather than stopping. GeneratePartNumber builds the string back from the selected keys and
 * Frequency.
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
    /// Class that represent page content within page area and with Feature Pin
    /// </summary>
    public class ContentWithPin : BaseContent
    {
        #region Members

        /// <summary>
        /// set/get feature pin option
        /// </summary>
        protected M_DeviceOption _selectedFeaturePin;

        /// <summary>
        /// Gets/Sets the feature pin option list.
        /// </summary>
        /// <value>
        /// The feature pin list.
        /// </value>
        protected List<M_DeviceOption> _featurePin;
        #endregion

        #region Properties

        /// <summary>
        /// Gets/Sets the feature pin option list.
        /// </summary>
        /// <value>
        /// The feature pin list.
        /// </value>
        public List<M_DeviceOption> FeaturePin
        {
            get
            {
                if (_featurePin == null)
                {
                    // Initially there are no items in the collection.  
                    this._featurePin = new List<M_DeviceOption>();
                }
                return _featurePin;
            }
            set
            {
                this._featurePin = value;
                NotifyPropertyChanged("FeaturePin");
            }
        }

        /// <summary>
        /// Gets/Sets the selected feature pin.
        /// </summary>
        /// <value>
        /// The selected feature pin.
        /// </value>
        public M_DeviceOption SelectedFeaturePin
        {
            get
            {
                return _selectedFeaturePin;
            }
            set
            {
                // Same change check and order as the other option setters: OnFeaturePinChanged
                // runs before the notification.
                if (!this._selectedFeaturePin.IsEqual(value))
                {
                    this._selectedFeaturePin = value;
                    OnFeaturePinChanged();
                    NotifyPropertyChanged("SelectedFeaturePin");
                }
            }
        }

        #endregion

        /// <summary>
        /// Nonparameterized constructor.
        /// </summary>
        public ContentWithPin()
        {

        }

        #region User methods

        /// <summary>
        /// Checks if selected device options are set.
        /// </summary>
        /// <returns>Return true if all device options are set</returns>
        override public bool AllOptionsAreAlright()
        {
            // True only when the base checks pass and the selected feature pin is also a filled
            // key-value pair.
            if (base.AllOptionsAreAlright())
                if (CoreFunctions.CheckKeyValuePair(SelectedFeaturePin))
                    return true;
                else
                    return false;
            else
                return false;
        }

        /// <summary>
        /// Called when [Feature pin changed].
        /// </summary>
        public virtual void OnFeaturePinChanged()
        {
            OptionChanged();
        }


        /// <summary>
        /// Set up dropdown menues with options before filtering if needed
        /// </summary>
        public override void SetOptionLists()
        {
            int j;
            List<M_DeviceOption> featurePinList = null;

            // The base runs first because it fills the shared lists from _buffer. The feature pin
            // list is then gathered from every record the same way and assigned through the
            // setter.
            base.SetOptionLists();

            FeaturePin.Clear();


            featurePinList = new List<M_DeviceOption>();

            for (j = 0; j < _buffer.Count; j++)
            {
                CoreFunctions.TryAddToFilteredCollection(featurePinList, ParameterConverter.ConvertFeaturePin(_buffer[j].FeaturePinList));

            }
            FeaturePin = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_FeaturePin_List(), featurePinList);

        }

        /// <summary>
        /// Filter options 
        /// </summary>
        public override void FilterOptions()
        {
            List<KeyValuePair<string, string>> tempFilteringValues = null;
            List<M_PNDeviceOptions> filteredBuffer = null;
            // The record id is cleared before filtering, so when several records still match, no
            // previously chosen record stays selected.
            this._currentDB_RecordID = "";

            tempFilteringValues = new List<KeyValuePair<string, string>>();

            // Each call pairs a selection with the BufferPropertyNames name of the record field it
            // must match, which GetFilteredBuffer reads by reflection.
            CoreFunctions.AddToFiltringCheck(tempFilteringValues, SelectedFrequencyStability, BufferPropertyNames.FrequencyStability);
            CoreFunctions.AddToFiltringCheck(tempFilteringValues, SelectedTemperatureRange, BufferPropertyNames.TemperatureRange);
            CoreFunctions.AddToFiltringCheck(tempFilteringValues, SelectedSupplyVoltage, BufferPropertyNames.Voltage);
            CoreFunctions.AddToFiltringCheck(tempFilteringValues, SelectedPackageSize, BufferPropertyNames.PackageSize);
            CoreFunctions.AddToFiltringCheck(tempFilteringValues, SelectedFeaturePin, BufferPropertyNames.FeaturePin);
            CoreFunctions.AddToFiltringCheck(tempFilteringValues, SelectedDriveStrength, BufferPropertyNames.DriveStrength);

            filteredBuffer = GetFilteredBuffer(tempFilteringValues);

            // Exactly one match fixes the record, and no match throws the shared DBRowsNotFound
            // exception. Several matches leave the id empty.
            if (filteredBuffer.Count == 1)
            {
                SelectAllOptionsStopFiltring(filteredBuffer[0]);
            }
            else if (filteredBuffer.Count == 0)
            {
                throw CoreFunctions.DBRowsNotFound;
            }

        }

        /// <summary>
        /// Select all options and stop filtering 
        /// </summary>
        /// <param name="dbRecord">record from DB</param>
        override public void SelectAllOptionsStopFiltring(M_PNDeviceOptions dbRecord)
        {

            // The base sets the supply voltage and the record id first. The feature pin is then
            // fixed the same way when the record has exactly one.
            base.SelectAllOptionsStopFiltring(dbRecord);

            if (dbRecord.FeaturePinList.Count == 1)
            {

                this._selectedFeaturePin = ParameterConverter.ConvertFeaturePin(dbRecord.FeaturePinList[0]);

                this._selectedFeaturePin.IsEnabled = true;

                NotifyPropertyChanged("SelectedFeaturePin");
            }

        }


        /// <summary>
        /// Parse part number and set Selected device options to parsed values
        /// </summary>
        /// <param name="partnumber">The partnumber.</param>
        override public void Parse(string partnumber)
        {

            Dictionary<ParameterName, string> pnResult = null;

            // used to mark an invalid frequency
            decimal f0 = 0m;
            // Errors are cleared after the parse call. Each field below has its own try block, so
            // one bad field doesn't stop the rest. A key absent from the parse result throws
            // KeyNotFoundException, which is recorded like any other error.
            pnResult = ParseWorker.ParsePartnumber(partnumber);
            ContentErrors.Clear();

            // temperature range:
            try
            {
                // Temperature range and stability must be present in the current option lists.
                // Package size, supply voltage and feature pin are only converted, not checked
                // against a list.
                if ((CoreFunctions.ListContainsOption(this.TemperatureRange, ParameterConverter.ConvertTemperatureRange(pnResult[ParameterName.TemperatureRange]))))
                {
                    this._selectedTemperatureRange = ParameterConverter.ConvertTemperatureRange(pnResult[ParameterName.TemperatureRange]);
                    NotifyPropertyChanged("SelectedTemperatureRange");
                }
                else
                {
                    throw ParameterConverter.TemperatureRange_Exception;
                }
            }
            catch (Exception ex)
            {
                ContentErrors.Add(ex);
            }

            // frequency stability:
            try
            {
                if ((CoreFunctions.ListContainsOption(this.FrequencyStability, ParameterConverter.ConvertFrequencyStability(pnResult[ParameterName.FrequencyStability]))))
                {
                    this._selectedFrequencyStability = ParameterConverter.ConvertFrequencyStability(pnResult[ParameterName.FrequencyStability]);
                    NotifyPropertyChanged("SelectedFrequencyStability");
                }
                else
                {
                    throw ParameterConverter.FrequencyStability_Exception;
                }
            }
            catch (Exception ex)
            {
                ContentErrors.Add(ex);
            }

            // package category:
            try
            {
                this._selectedPackageSize = ParameterConverter.ConvertPackageSize(pnResult[ParameterName.PackageSize]);
                NotifyPropertyChanged("SelectedPackageSize");
            }
            catch (Exception ex)
            {
                ContentErrors.Add(ex);
            }

            // supply voltage:
            try
            {
                this._selectedSupplyVoltage = ParameterConverter.ConvertSupplyVoltage(pnResult[ParameterName.SupplyVoltage]);
                NotifyPropertyChanged("SelectedSupplyVoltage");
            }
            catch (Exception ex)
            {
                ContentErrors.Add(ex);
            }

            // Feature Pin:
            try
            {
                this._selectedFeaturePin = ParameterConverter.ConvertFeaturePin(pnResult[ParameterName.FeaturePin]);
                NotifyPropertyChanged("SelectedFeaturePin");
            }
            catch (Exception ex)
            {
                ContentErrors.Add(ex);
            }

            // Exception if the part number divider before the frequency is missing
            try
            {
                // The frequency must be preceded by a dash in the part number; anything else is
                // recorded as an error.
                if (pnResult[ParameterName.DividerBeforeFrequency] != "-")
                {
                    throw new Exception("Missing divider before frequency.");
                }
            }
            catch (Exception ex)
            {
                ContentErrors.Add(ex);
            }

            // frequency:
            try
            {
                // A comma is turned into a dot, so 12,5 reads as 12.5 under en-US rules.
                if (pnResult[ParameterName.Frequency].Contains(","))       // a "," in the frequency is changed to a "."
                {
                    pnResult[ParameterName.Frequency] = pnResult[ParameterName.Frequency].Replace(",", ".");
                }

                try
                {
                    try
                    {
                        this.Frequency = Convert.ToDecimal(pnResult[ParameterName.Frequency], CultureInfo.GetCultureInfo("en-US"));
                    }
                    catch (Exception)   // the string can't be converted to decimal
                    {
                        Frequency = f0;
                    }
                }
                finally        // if the conversion failed: throw new exception
                {
                    // A failed conversion sets Frequency to zero, and this finally block turns
                    // zero into an Invalid Frequency error. A part number whose frequency reads as
                    // 0 is rejected too, and the notification is raised only for a non-zero value.
                    if (Frequency == f0)
                    {
                        throw new Exception("Invalid Frequency");
                    }
                    NotifyPropertyChanged("Frequency");
                }
            }
            catch (Exception ex)
            {
                ContentErrors.Add(ex);
            }

        }

        /// <summary>
        /// Generates the part number.
        /// </summary>
        /// <returns></returns>
        override public string GeneratePartNumber()
        {
            string pnStr = null;
            string result;
            pnStr = base.GeneratePartNumber();

            decimal fNumber = Frequency;
            // F6 with en-US gives six decimals and a dot, so 12.5 becomes 12.500000.
            string finalFrNumber = fNumber.ToString("F6", CultureInfo.GetCultureInfo("en-US"));

            // After the base prefix come the package key, stability key, a dash, the voltage key,
            // the feature pin key, a dash and the frequency. With base F1AID and keys P, S, V and
            // N the result is F1AIDPS-VN-12.500000.
            result = pnStr + SelectedPackageSize.Key +
                           SelectedFrequencyStability.Key + "-"
                           +
                           SelectedSupplyVoltage.Key +
                           SelectedFeaturePin.Key + "-" +
                           finalFrNumber;

            return result;
        }

        /// <summary>
        /// Clears the content.
        /// </summary>
        override public void Clear()
        {
            // Both selections are written to fields, so no change handler or notification runs.
            // The drive type falls back to the first list entry, or to a new empty option when the
            // list is empty.
            base.Clear();
            this._selectedFeaturePin = new M_DeviceOption();
            this._selectedDriveType = DriveType.Count > 0 ? DriveType[0] : new M_DeviceOption();
        }

        #endregion
    }
}
