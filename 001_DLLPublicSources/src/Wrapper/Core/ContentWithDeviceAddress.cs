/*
 * Adds a device-address option to the inherited part-number option model and keeps it in step with
 * the other selections. SetOptionLists builds the address choices from the records in _buffer.
 * FilterOptions turns every current selection into a key/value filter and narrows the buffer; when
 * exactly one record is left, SelectAllOptionsStopFiltring copies its values into the selections.
 * Parse works the other way, filling the selections from a part-number string and collecting each
 * field's failure in ContentErrors. GeneratePartNumber rebuilds the string from the selected keys.
 */
using LibraryCore.Core;
using LibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using Wrapper.Helpers;


namespace Wrapper.Core
{
    public class ContentWithDeviceAddress : ContentVCXO
    {
        #region DeviceAddress

        /// <summary>
        /// Backing field for the selection. Parse, SelectAllOptionsStopFiltring and Clear write it
        /// directly, so those paths skip OnDeviceAddressChanged and only raise the property
        /// notification.
        /// </summary>
        protected M_DeviceOption _selectedDeviceAddress;
        protected List<M_DeviceOption> _deviceAddress = null;
        /// <summary>
        /// List of all available options.
        /// </summary>
        public List<M_DeviceOption> DeviceAddress
        {
            get
            {
                // The list is created on first read, so SetOptionLists can call Clear on it
                // without a null check.
                if (_deviceAddress == null)
                {
                    _deviceAddress = new List<M_DeviceOption>();
                }
                return _deviceAddress;
            }
            set
            {
                _deviceAddress = value;
                // Only replacing the whole list raises a notification; adding to or clearing the
                // returned list does not.
                NotifyPropertyChanged("DeviceAddress");
            }
        }

        /// <summary>
        /// Selected option.
        /// </summary>
        public M_DeviceOption SelectedDeviceAddress
        {
            get
            {
                return _selectedDeviceAddress;
            }

            set
            {
                // Assigning an option that IsEqual treats as the current one does nothing, so the
                // change hook does not fire and no notification is raised. IsEqual is called on
                // the current field, which Clear sets to a new empty option.
                if (!_selectedDeviceAddress.IsEqual(value))
                {
                    _selectedDeviceAddress = value;
                    // The change hook runs before the notification, so OptionChanged sees the new
                    // value first.
                    OnDeviceAddressChanged();
                    NotifyPropertyChanged("SelectedDeviceAddress");
                }
            }
        }

        #endregion DeviceAddress

        #region ControlVariables
        /// <summary>
        /// Passes only when every inherited check succeeds and CheckKeyValuePair also accepts the
        /// selected address.
        /// </summary>
        public override bool AllOptionsAreAlright()
        {
            if (base.AllOptionsAreAlright())
            {
                if (CoreFunctions.CheckKeyValuePair(SelectedDeviceAddress))
                    return true;
            }
            return false;
        }

        #endregion ControlVariables

        #region OnOptionChanged



        /// <summary>
        /// By default this only forwards to OptionChanged; overrides can add address-specific work.
        /// </summary>
        public virtual void OnDeviceAddressChanged()
        {
            OptionChanged();

        }

        #endregion OnOptionChanged

        #region Options

        public override void SetOptionLists()
        {
            base.SetOptionLists();

            DeviceAddress.Clear();

            // Each buffer record adds its converted address list through
            // TryAddToFilteredCollection, so this list holds only addresses that occur in the
            // loaded records.
            List<M_DeviceOption> Options_DeviceAddress = new List<M_DeviceOption>();
            for (int i = 0; i < _buffer.Count; i++)
            {
                CoreFunctions.TryAddToFilteredCollection(Options_DeviceAddress, ParameterConverter.ConvertDeviceAddress(_buffer[i].DeviceAddressList));
            }
            // RemoveExtraElements gets the full address list from ParameterConverter together with
            // the collected options. Its result is assigned through the setter, which raises the
            // DeviceAddress notification.
            DeviceAddress = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_DeviceAddress_List(), Options_DeviceAddress);

        }

        #endregion Options

        public override void FilterOptions()
        {
            // The record ID is emptied before filtering, so it stays empty unless a later step
            // sets it again.
            _currentDB_RecordID = "";
            // Eight selections are paired with their buffer property names, so the filter uses
            // whatever the user has chosen so far.
            List<KeyValuePair<string, string>> filteringcheck_list = new List<KeyValuePair<string, string>>();
            CoreFunctions.AddToFiltringCheck(filteringcheck_list, this.SelectedFrequencyStability, BufferPropertyNames.FrequencyStability);
            CoreFunctions.AddToFiltringCheck(filteringcheck_list, this.SelectedTemperatureRange, BufferPropertyNames.TemperatureRange);
            CoreFunctions.AddToFiltringCheck(filteringcheck_list, this.SelectedSupplyVoltage, BufferPropertyNames.Voltage);
            CoreFunctions.AddToFiltringCheck(filteringcheck_list, this.SelectedPackageSize, BufferPropertyNames.PackageSize);
            CoreFunctions.AddToFiltringCheck(filteringcheck_list, this.SelectedFeaturePin, BufferPropertyNames.FeaturePin);
            CoreFunctions.AddToFiltringCheck(filteringcheck_list, this.SelectedVCMO, BufferPropertyNames.VCMO);
            CoreFunctions.AddToFiltringCheck(filteringcheck_list, this.SelectedDeviceAddress, BufferPropertyNames.DeviceAddress);
            CoreFunctions.AddToFiltringCheck(filteringcheck_list, this.SelectedDriveType, BufferPropertyNames.DriveType);

            List<M_PNDeviceOptions> filtered_buffer = GetFilteredBuffer(filteringcheck_list);

            // With exactly one match, every option is taken from that record. With none, filtering
            // throws. With two or more, the selections stay as they are and the lists remain open
            // for further narrowing.
            if (filtered_buffer.Count == 1)
            {
                SelectAllOptionsStopFiltring(filtered_buffer[0]);
            }
            else if (filtered_buffer.Count == 0)
            {
                throw CoreFunctions.DBRowsNotFound;
            }
        }

        public override void SelectAllOptionsStopFiltring(M_PNDeviceOptions dbRecord)
        {
            base.SelectAllOptionsStopFiltring(dbRecord);
            // An address is chosen only when the record allows exactly one. The field is set
            // directly and enabled, so OnDeviceAddressChanged is not called from here.
            if (dbRecord.DeviceAddressList.Count == 1)
            {
                _selectedDeviceAddress = ParameterConverter.ConvertDeviceAddress(dbRecord.DeviceAddressList[0]);
                _selectedDeviceAddress.IsEnabled = true;
                NotifyPropertyChanged("SelectedDeviceAddress");
            }
        }


        #region Parsing

        public override void Parse(string partnumber)
        {
            Dictionary<ParameterName, string> parsed_parameters = ParseWorker.ParsePartnumber(partnumber);

            // Errors from an earlier parse are dropped, so ContentErrors reflects only this part
            // number.
            ContentErrors.Clear();

            // Each field has its own try/catch. A bad or missing field, including a key absent
            // from the dictionary, adds one error and parsing continues with the next field.
            try
            {
                if (CoreFunctions.ListContainsOption(this.TemperatureRange, ParameterConverter.ConvertTemperatureRange(parsed_parameters[ParameterName.TemperatureRange])))
                {
                    _selectedTemperatureRange = ParameterConverter.ConvertTemperatureRange(parsed_parameters[ParameterName.TemperatureRange]);
                    NotifyPropertyChanged("SelectedTemperatureRange");
                }
                else { throw ParameterConverter.TemperatureRange_Exception; }
            }
            catch (Exception e) { ContentErrors.Add(e); }

            try
            {
                if (CoreFunctions.ListContainsOption(this.DriveType, ParameterConverter.ConvertDriveType(parsed_parameters[ParameterName.DriveType])))
                {
                    _selectedDriveType = ParameterConverter.ConvertDriveType(parsed_parameters[ParameterName.DriveType]);
                    NotifyPropertyChanged("SelectedDriveType");
                }
                else { throw ParameterConverter.DriveStrength_Exception; }
            }
            catch (Exception e) { ContentErrors.Add(e); }

            try
            {
                if (CoreFunctions.ListContainsOption(this.FrequencyStability, ParameterConverter.ConvertFrequencyStability(parsed_parameters[ParameterName.FrequencyStability])))
                {
                    _selectedFrequencyStability = ParameterConverter.ConvertFrequencyStability(parsed_parameters[ParameterName.FrequencyStability]);
                    NotifyPropertyChanged("SelectedFrequencyStability");
                }
                else { throw ParameterConverter.FrequencyStability_Exception; }
            }
            catch (Exception e) { ContentErrors.Add(e); }

            try
            {
                // Package size, supply voltage, feature pin and VCMO are assigned without checking
                // them against their option lists. Temperature, drive type, stability and address
                // are checked first.
                _selectedPackageSize = ParameterConverter.ConvertPackageSize(parsed_parameters[ParameterName.PackageSize]);
                NotifyPropertyChanged("SelectedPackageSize");
            }
            catch (Exception e) { ContentErrors.Add(e); }

            try
            {
                if (CoreFunctions.ListContainsOption(this.DeviceAddress, ParameterConverter.ConvertDeviceAddress(parsed_parameters[ParameterName.DeviceAddress])))
                {
                    _selectedDeviceAddress = ParameterConverter.ConvertDeviceAddress(parsed_parameters[ParameterName.DeviceAddress]);
                    NotifyPropertyChanged("SelectedDeviceAddress");
                }
                else { throw ParameterConverter.DeviceAddress_Exception; }
            }
            catch (Exception e) { ContentErrors.Add(e); }

            try
            {
                _selectedSupplyVoltage = ParameterConverter.ConvertSupplyVoltage(parsed_parameters[ParameterName.SupplyVoltage]);
                NotifyPropertyChanged("SelectedSupplyVoltage");
            }
            catch (Exception e) { ContentErrors.Add(e); }

            try
            {
                _selectedFeaturePin = ParameterConverter.ConvertFeaturePin(parsed_parameters[ParameterName.FeaturePin]);
                NotifyPropertyChanged("SelectedFeaturePin");

            }
            catch (Exception e) { ContentErrors.Add(e); }


            try
            {
                _selectedVCMO = ParameterConverter.ConvertVCMO(parsed_parameters[ParameterName.VCMO]);
                NotifyPropertyChanged("SelectedVCMO");

            }
            catch (Exception e) { ContentErrors.Add(e); }

            try
            {
                // The separator must be exactly "-"; any other text records the "Missing divider"
                // error.
                if (parsed_parameters[ParameterName.DividerBeforeFrequency] != "-")
                {
                    throw new Exception("Missing divider before frequency.");
                }
            }
            catch (Exception e) { ContentErrors.Add(e); }

            try
            {
                // A comma decimal separator is changed to a dot so the en-US conversion accepts
                // it. For example, "12,5" becomes "12.5" and gives 12.5.
                if (parsed_parameters[ParameterName.Frequency].Contains(","))
                {
                    parsed_parameters[ParameterName.Frequency] = parsed_parameters[ParameterName.Frequency].Replace(",", ".");
                }
                try
                {
                    this.Frequency = Convert.ToDecimal(parsed_parameters[ParameterName.Frequency], CultureInfo.GetCultureInfo("en-US"));
                }
                catch (Exception)
                {
                    // A failed conversion leaves Frequency at 0. The finally block then treats
                    // that the same as a literal zero.
                    this.Frequency = 0;
                }
                finally
                {
                    if (this.Frequency == 0)
                    {
                        // This throws from inside finally. The outer catch records it, and because
                        // of the throw, no Frequency notification is raised for a zero value.
                        throw new Exception("Invalid Frequency");
                    }
                    NotifyPropertyChanged("Frequency");
                }
            }
            catch (Exception e) { ContentErrors.Add(e); }
        }

        #endregion Parsing

        public override string GeneratePartNumber()
        {
            // Only the first ten characters of the base part number are kept; a shorter base
            // string makes Substring throw.
            string partnumber = base.GeneratePartNumber().Substring(0, 10);

            // Keys are appended in a fixed order, followed by "-" and the frequency with six
            // decimals. For example, 12.5 gives "-12.500000".
            partnumber += this.SelectedPackageSize.Key +
                         this.SelectedFrequencyStability.Key +
                         this.SelectedDeviceAddress.Key +
                         this.SelectedSupplyVoltage.Key +
                         this.SelectedFeaturePin.Key +
                         this.SelectedVCMO.Key + "-" +
                         this.Frequency.ToString("F6", CultureInfo.GetCultureInfo("en-US"));
            return partnumber;
        }

        public override void Clear() 
        {
            base.Clear();
            // The selection is reset to a new empty option instead of null, so the setter's
            // IsEqual call has an object to run on.
            _selectedDeviceAddress = new M_DeviceOption();
        }
    }
}
