/*
 * Adds a signalling type option to the base content, taking part in list building, validity
 * checks, filtering, part-number parsing and generation, Clear and Refresh. FilterOptions gathers
 * every current selection as key and field-name pairs, narrows _buffer through GetFilteredBuffer,
 * and on a single match lets SelectAllOptionsStopFiltring fix single-valued options and the record
 * id. Parse fills each selection from the parsed part number in its own try block, so one bad
 * parameter is recorded in ContentErrors without stopping the others. GeneratePartNumber appends
 * the option keys in a fixed order.
 */
using LibraryCore.Core;
using LibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Wrapper.Helpers;

namespace Wrapper.Core
{
    public class ContentWithSignalType : BaseContent
    {
        #region Fields

        /// <summary>
        /// Clear sets this to an empty option, and the setter below calls IsEqual on it, so it must
        /// be non-null before the property is assigned.
        /// </summary>
        protected M_DeviceOption _selectedSignallingType;
        protected List<M_DeviceOption> _signallingType;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Created on first read so callers never receive null; assigning replaces the list and
        /// raises a change notification.
        /// </summary>
        public List<M_DeviceOption> SignallingType
        {
            get
            {
                if (_signallingType == null)
                {
                    _signallingType = new List<M_DeviceOption>();
                }
                return _signallingType;
            }
            set
            {
                _signallingType = value;
                NotifyPropertyChanged("SignallingType");
            }
        }

        public M_DeviceOption SelectedSignallingType
        {
            get
            {
                return _selectedSignallingType;
            }
            set
            {
                // Nothing happens when the new value equals the current one; otherwise the change
                // handler runs before the notification, so OptionChanged sees the new value before
                // listeners are told.
                if (!_selectedSignallingType.IsEqual(value))
                {
                    _selectedSignallingType = value;
                    this.OnSignallingTypeChanged();
                    NotifyPropertyChanged("SelectedSignallingType");
                }
            }
        }

        #endregion Properties

        #region IIsAllowed

        /// <summary>
        /// True only if the base checks pass and CheckKeyValuePair accepts the selected signalling
        /// type; the nested conditionals reduce to a logical AND.
        /// </summary>
        public override bool AllOptionsAreAlright()
        {
            bool retVal = base.AllOptionsAreAlright();
            return retVal ? CoreFunctions.CheckKeyValuePair(this.SelectedSignallingType) ? true : false : false;
        }

        #endregion IIsAllowed

        #region ReloadOptionLists

        /// <summary>
        /// Virtual hook; by default a signalling type change goes through the same OptionChanged
        /// path as other options.
        /// </summary>
        public virtual void OnSignallingTypeChanged()
        {
            this.OptionChanged();
        }

        #endregion ReloadOptionLists

        #region Initialize

        /// <summary>
        /// Base lists are rebuilt first; then the signalling types found in any record's
        /// OutputDriverTypeList are matched against the converter's full list.
        /// </summary>
        public override void SetOptionLists()
        {
            base.SetOptionLists();

            this.SignallingType.Clear();

            List<M_DeviceOption> addedToList_SignallingType = new List<M_DeviceOption>();

            for (int i = 0; i < _buffer.Count; i++)
            {
                CoreFunctions.TryAddToFilteredCollection(addedToList_SignallingType, ParameterConverter.ConvertSignallingType(_buffer[i].OutputDriverTypeList));
            }

            //Disable the other options that does not exist in record with selected option
            this.SignallingType = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_SignallingType_List(), addedToList_SignallingType);                
        }

        #endregion Initialize

        #region IParsePartnumber

        public override void FilterOptions()
        {
            // Cleared first so that, unless exactly one record remains, no earlier record id is
            // left for the programming-string methods.
            _currentDB_RecordID = "";

            // Each pair joins a selected option with the name of the record field to check it
            // against; GetFilteredBuffer reads those fields by reflection, so the
            // BufferPropertyNames values must name List<string> fields of M_PNDeviceOptions.
            List<KeyValuePair<string, string>> selectedParams = new List<KeyValuePair<string, string>>();

            CoreFunctions.AddToFiltringCheck(selectedParams, this.SelectedFrequencyStability, BufferPropertyNames.FrequencyStability);
            CoreFunctions.AddToFiltringCheck(selectedParams, this.SelectedTemperatureRange, BufferPropertyNames.TemperatureRange);
            CoreFunctions.AddToFiltringCheck(selectedParams, this.SelectedSupplyVoltage, BufferPropertyNames.Voltage);
            CoreFunctions.AddToFiltringCheck(selectedParams, this.SelectedPackageSize, BufferPropertyNames.PackageSize);
            CoreFunctions.AddToFiltringCheck(selectedParams, this.SelectedSignallingType, BufferPropertyNames.OutputDriverType);
            CoreFunctions.AddToFiltringCheck(selectedParams, this.SelectedDriveStrength, BufferPropertyNames.DriveStrength);

            List<M_PNDeviceOptions> tempRetval = this.GetFilteredBuffer(selectedParams);

            // One match fixes the record, none is an error, and more than one leaves the
            // selections open for further choices.
            if (tempRetval.Count == 1)
            {
                this.SelectAllOptionsStopFiltring(tempRetval[0]);
            }
            else if (tempRetval.Count == 0)
            {
                throw CoreFunctions.DBRowsNotFound;
            }
        }

        /// <summary>
        /// Runs the base voltage auto-selection and record id first, then fixes the signalling type
        /// the same way when the record allows only one, writing the field directly so
        /// OnSignallingTypeChanged is not triggered.
        /// </summary>
        public override void SelectAllOptionsStopFiltring(M_PNDeviceOptions dbRecord)
        {
            base.SelectAllOptionsStopFiltring(dbRecord);
            if (dbRecord.OutputDriverTypeList.Count == 1)
            {
                _selectedSignallingType = ParameterConverter.ConvertSignallingType(dbRecord.OutputDriverTypeList[0]);
                _selectedSignallingType.IsEnabled = true;
                this.NotifyPropertyChanged("SelectedSignallingType");
            }
        }

        public override void Parse(string partnumber)
        {
            // A key missing from parameterDict throws KeyNotFoundException inside the try blocks
            // below and is recorded like any conversion error.
            Dictionary<ParameterName, string> parameterDict = ParseWorker.ParsePartnumber(partnumber);
            this.ContentErrors.Clear();

            // Temperature range and frequency stability are accepted only if present in the
            // current lists; the other parameters are converted without that check.
            try
            {
                if (CoreFunctions.ListContainsOption(this.TemperatureRange, ParameterConverter.ConvertTemperatureRange(parameterDict[ParameterName.TemperatureRange])))
                {
                    _selectedTemperatureRange = ParameterConverter.ConvertTemperatureRange(parameterDict[ParameterName.TemperatureRange]);
                    NotifyPropertyChanged("SelectedTemperatureRange");
                }
                else
                {
                    throw ParameterConverter.TemperatureRange_Exception;
                }
            }
            catch (Exception error)
            {
                ContentErrors.Add(error);
            }
            
            try
            {
                //Parameters that are NOT filtred have to be always selectable, because the user could still choose a different option at the first lookup.
                _selectedDriveStrength = ParameterConverter.ConvertDriveStrength(DriveStrength, parameterDict[ParameterName.DriveStrength]);
                NotifyPropertyChanged("SelectedDriveStrength");
            }
            catch (Exception error)
            {
                ContentErrors.Add(error);
            }

            try
            {
                if (CoreFunctions.ListContainsOption(this.FrequencyStability, ParameterConverter.ConvertFrequencyStability(parameterDict[ParameterName.FrequencyStability])))
                {
                    _selectedFrequencyStability = ParameterConverter.ConvertFrequencyStability(parameterDict[ParameterName.FrequencyStability]);
                    NotifyPropertyChanged("SelectedFrequencyStability");
                }
                else
                {
                    throw ParameterConverter.FrequencyStability_Exception;
                }
            }
            catch (Exception error)
            {
                ContentErrors.Add(error);
            }

            try
            {
                //Parameters that are NOT filtred have to be always selectable, because the user could still choose a different option at the first lookup.
                _selectedPackageSize = ParameterConverter.ConvertPackageSize(parameterDict[ParameterName.PackageSize]);
                NotifyPropertyChanged("SelectedPackageSize");
            }
            catch (Exception error)
            {
                ContentErrors.Add(error);
            }

            try
            {
                //Parameters that are NOT filtred have to be always selectable, because the user could still choose a different option at the first lookup.
                _selectedSupplyVoltage = ParameterConverter.ConvertSupplyVoltage(parameterDict[ParameterName.SupplyVoltage]);
                NotifyPropertyChanged("SelectedSupplyVoltage");
            }
            catch (Exception error)
            {
                ContentErrors.Add(error);
            }

            try
            {
                // Written to the field, bypassing the setter's equality check and
                // OnSignallingTypeChanged.
                _selectedSignallingType = ParameterConverter.ConvertSignallingType(parameterDict[ParameterName.SignallingType]);
                NotifyPropertyChanged("SelectedSignallingType");
            }
            catch (Exception error)
            {
                ContentErrors.Add(error);
            }

            try
            {
                //Parameters that are NOT filtred have to be always selectable, because the user could still choose a different option at the first lookup.
                if (parameterDict[ParameterName.Frequency].Contains(","))
                {
                    // A decimal comma is turned into a point so en-US parsing works, e.g. 12,5
                    // becomes 12.5.
                    parameterDict[ParameterName.Frequency] = parameterDict[ParameterName.Frequency].Replace(",", ".");
                }
                try
                {
                    Frequency = Convert.ToDecimal(parameterDict[ParameterName.Frequency], CultureInfo.GetCultureInfo("en-US"));
                }
                catch (Exception)
                {
                    Frequency = 0;
                }
                finally
                {
                    // A parse failure and an explicit 0 both end here: the exception thrown from
                    // finally is caught by the outer catch and recorded, and Frequency stays 0
                    // without a notification.
                    if (Frequency == 0)
                    {
                        throw new Exception("Invalid Frequency");
                    }
                    NotifyPropertyChanged("Frequency");
                }
            }
            catch (Exception error)
            {
                ContentErrors.Add(error);
            }
        }

        public override string GeneratePartNumber()
        {
            string partnumber = base.GeneratePartNumber();
            // Appends signalling type, package size and frequency stability keys, a dash, the
            // supply voltage key, then the frequency with six decimals in en-US format, so 25
            // becomes 25.000000. A null selection makes reading its Key throw.
            partnumber += this.SelectedSignallingType.Key + this.SelectedPackageSize.Key + this.SelectedFrequencyStability.Key + "-" + this.SelectedSupplyVoltage.Key + this.Frequency.ToString("F6", CultureInfo.GetCultureInfo("en-US"));


            return partnumber;
        }

        #endregion IParsePartnumber

        #region Clear

        public override void Clear()
        {
            base.Clear();
            // An empty option rather than null keeps the SelectedSignallingType setter's IsEqual
            // call usable after clearing.
            _selectedSignallingType = new M_DeviceOption();
        }

        #endregion Clear

        #region ReloadOptionLists

        /// <summary>
        /// The base enables the converter-wide lists; this also re-enables the entries of this
        /// instance's SignallingType list.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();

            for (int i = 0; i < this.SignallingType.Count; i++)
            {
                this.SignallingType[i].IsEnabled = true;
            }
        }

        #endregion ReloadOptionLists
    }
}
