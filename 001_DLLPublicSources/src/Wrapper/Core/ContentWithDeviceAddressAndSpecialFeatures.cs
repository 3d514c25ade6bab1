/*
 * Adds a special-feature option on top of the device-address content and carries it through each
 * stage. SetOptionLists rebuilds the available special features from the records in _buffer.
 * FilterOptions narrows the buffer by all current selections and, when exactly one record matches,
 * hands it to SelectAllOptionsStopFiltring. Parse fills the selections from a part number and
 * collects per-field errors in ContentErrors, and GeneratePartNumber assembles the string back
 * from the selections. Every override calls its base version first, except FilterOptions and
 * Parse, which redo the whole work themselves.
 */
using LibraryCore.Core;
using LibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Wrapper.Core;
using Wrapper.Helpers;


namespace Wrapper.Core
{
    public class ContentWithDeviceAddressAndSpecialFeatures : ContentWithDeviceAddress
    {
        /// <summary>
        /// Parse, SelectAllOptionsStopFiltring and Clear write this field directly and bypass the
        /// setter. On those paths OnSpecialFeatureChanged never runs, and only Parse and
        /// SelectAllOptionsStopFiltring raise a notification.
        /// </summary>
        protected M_DeviceOption _selectedSpecialFeature;
        protected List<M_DeviceOption> _specialFeature;
        /// <summary>
        /// List of Special features 
        /// </summary>
        public List<M_DeviceOption> SpecialFeature
        {
            // Creates an empty list on first read, so SetOptionLists can call Clear without a null
            // check. Assigning null through the setter is undone by the next read.
            get
            {
                if (_specialFeature == null)
                    _specialFeature = new List<M_DeviceOption>();
                return _specialFeature;
            }
            set
            {
                _specialFeature = value;
                NotifyPropertyChanged("SpecialFeature");
            }
        }
        /// <summary>
        /// Selected special feature
        /// </summary>
        public M_DeviceOption SelectedSpecialFeature
        {
            get { return _selectedSpecialFeature; }
            set
            {
                // IsEqual is called on the current selection, so this field must hold an object;
                // the Clear that ContentFactory calls supplies a fresh M_DeviceOption.
                // Re-selecting an equal option does nothing. A real change runs
                // OnSpecialFeatureChanged before the notification.
                if (!_selectedSpecialFeature.IsEqual(value))
                {
                    _selectedSpecialFeature = value;
                    OnSpecialFeatureChanged();
                    NotifyPropertyChanged("SelectedSpecialFeature");
                }
            }
        }

        public ContentWithDeviceAddressAndSpecialFeatures()
            : base()
        {

        }
       
        public override bool AllOptionsAreAlright()
        {
            // The base checks run first, and CheckKeyValuePair on the special feature is consulted
            // only when they pass. Either one failing gives false.
            if (base.AllOptionsAreAlright())
                if (CoreFunctions.CheckKeyValuePair(SelectedSpecialFeature)) return true;
                else return false;
            else return false;
        }


        /// <summary>
        /// This is the virtual hook called by the SelectedSpecialFeature setter; by default it only
        /// forwards to OptionChanged.
        /// </summary>
        public virtual void OnSpecialFeatureChanged()
        {
            OptionChanged();
        }
        /// <summary>
        /// Set restricted options in actual range without filtering (for filtering methods internal use only) 
        /// </summary>
        public override void SetOptionLists()
        {
            // The base lists are rebuilt first. Then the special-feature list is emptied in place
            // before the new one is built.
            base.SetOptionLists();

            SpecialFeature.Clear();

            List<M_DeviceOption> filteredCollectionSpecialFeatures = new List<M_DeviceOption>();
            // Each buffered record's whole SpecialFeatureList goes through ConvertSpecialFeature,
            // and TryAddToFilteredCollection gathers the results.
            for (int i = 0; i < _buffer.Count; i++)
            {
                
                CoreFunctions.TryAddToFilteredCollection(filteredCollectionSpecialFeatures, ParameterConverter.ConvertSpecialFeature(_buffer[i].SpecialFeatureList));
               
            }
            // The result comes from RemoveExtraElements applied to the full list from
            // Get_SpecialFeature_List and to the gathered options. Assigning it through the setter
            // raises the SpecialFeature notification.
            SpecialFeature = CoreFunctions.RemoveExtraElements(ParameterConverter.Get_SpecialFeature_List(), filteredCollectionSpecialFeatures);
        }
        /// <summary>
        /// Filtering 
        /// </summary>
        public override void FilterOptions()
        {
            // The stored record id is blanked at the start of every pass, so an id left by an
            // earlier pass does not survive into this one.
            _currentDB_RecordID = "";

            // Each entry pairs one selection with its buffer column name. The nine
            // AddToFiltringCheck calls, special feature and device address included, feed
            // GetFilteredBuffer.
            List<KeyValuePair<string, string>> filteringCheck = new List<KeyValuePair<string, string>>();

            CoreFunctions.AddToFiltringCheck(filteringCheck, SelectedFrequencyStability, BufferPropertyNames.FrequencyStability);
            CoreFunctions.AddToFiltringCheck(filteringCheck, SelectedTemperatureRange, BufferPropertyNames.TemperatureRange);
            CoreFunctions.AddToFiltringCheck(filteringCheck, SelectedSupplyVoltage, BufferPropertyNames.Voltage);
            CoreFunctions.AddToFiltringCheck(filteringCheck, SelectedPackageSize, BufferPropertyNames.PackageSize);
            CoreFunctions.AddToFiltringCheck(filteringCheck, SelectedFeaturePin, BufferPropertyNames.FeaturePin);
            CoreFunctions.AddToFiltringCheck(filteringCheck, SelectedVCMO, BufferPropertyNames.VCMO);
            CoreFunctions.AddToFiltringCheck(filteringCheck, SelectedSpecialFeature, BufferPropertyNames.SpecialFeature);
            CoreFunctions.AddToFiltringCheck(filteringCheck, SelectedDeviceAddress, BufferPropertyNames.DeviceAddress);
            CoreFunctions.AddToFiltringCheck(filteringCheck, SelectedDriveType, BufferPropertyNames.DriveType);
            List<M_PNDeviceOptions> filteredBuffer = GetFilteredBuffer(filteringCheck);

            // Exactly one matching record fixes all options from it, and zero matches throw
            // DBRowsNotFound. Two or more matches leave the selections unchanged.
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
        /// Select all options and stop filtring. 
        /// </summary>
        public override void SelectAllOptionsStopFiltring(M_PNDeviceOptions dbRecord)
        {
            base.SelectAllOptionsStopFiltring(dbRecord);
            // After the base selection, the special feature is taken from the record only when the
            // record lists exactly one. The converted option is marked enabled and announced. With
            // zero or several entries the current selection stays.
            if (dbRecord.SpecialFeatureList.Count == 1)
            {
                _selectedSpecialFeature = ParameterConverter.ConvertSpecialFeature(dbRecord.SpecialFeatureList[0]);
                _selectedSpecialFeature.IsEnabled = true;
                NotifyPropertyChanged("SelectedSpecialFeature");
            }
        }

        /// <summary>
        /// Parse and fill options after enter valid partnumber
        /// </summary>
        public override void Parse(String partnumber)
        {
            // ParsePartnumber splits the string into a ParameterName dictionary, and ContentErrors
            // is emptied so it holds only this call's problems. Each field sits in its own try, so
            // a bad field is recorded and the remaining fields still parse. A missing key throws
            // KeyNotFoundException from the dictionary indexer and ends up in ContentErrors as
            // well.
            Dictionary<ParameterName, String> choosedOptions = ParseWorker.ParsePartnumber(partnumber);
            ContentErrors.Clear();


            //------------------------------------
            //Temperature Range
            try
            {
                // Temperature range, drive type, frequency stability, device address and special
                // feature must already be in their current option lists. Otherwise the matching
                // ParameterConverter exception is recorded and the previous selection stays.
                if (CoreFunctions.ListContainsOption(TemperatureRange, ParameterConverter.ConvertTemperatureRange(choosedOptions[ParameterName.TemperatureRange])))
                {
                    _selectedTemperatureRange = ParameterConverter.ConvertTemperatureRange(choosedOptions[ParameterName.TemperatureRange]);
                    NotifyPropertyChanged("SelectedTemperatureRange");

                }
                else
                {

                    throw ParameterConverter.TemperatureRange_Exception;
                }
            }
            catch (Exception exception)
            {

                ContentErrors.Add(exception);
            }

            //----------------------------------------------------------
            //Drive Type
            try
            {
                if (CoreFunctions.ListContainsOption(DriveType, ParameterConverter.ConvertDriveType(choosedOptions[ParameterName.DriveType])))
                {
                    _selectedDriveType = ParameterConverter.ConvertDriveType(choosedOptions[ParameterName.DriveType]);
                    NotifyPropertyChanged("SelectedDriveType");

                }
                else
                {
                    throw ParameterConverter.DriveStrength_Exception;
                }
            }
            catch (Exception exception)
            {

                ContentErrors.Add(exception);
            }

            //-------------------------------------------------------------------
            //Frequency Stability

            try
            {
                if (CoreFunctions.ListContainsOption(FrequencyStability, ParameterConverter.ConvertFrequencyStability(choosedOptions[ParameterName.FrequencyStability])))
                {
                    _selectedFrequencyStability = ParameterConverter.ConvertFrequencyStability(choosedOptions[ParameterName.FrequencyStability]);
                    NotifyPropertyChanged("SelectedFrequencyStability");

                }
                else
                {
                    throw ParameterConverter.FrequencyStability_Exception;
                }
            }
            catch (Exception exception)
            {

                ContentErrors.Add(exception);
            }
            //--------------------------------------------
            //Package Size

            try
            {
                // Package size, like supply voltage, feature pin and VCMO below, is stored as
                // converted, without a check against its option list. Only a conversion or lookup
                // failure reaches the catch.
                _selectedPackageSize = ParameterConverter.ConvertPackageSize(choosedOptions[ParameterName.PackageSize]);
                NotifyPropertyChanged("SelectedPackageSize");
            }
            catch (Exception exception)
            {

                ContentErrors.Add(exception);
            }
            //-------------------------------------------------------
            //Device Address

            try
            {
                if (CoreFunctions.ListContainsOption(DeviceAddress, ParameterConverter.ConvertDeviceAddress(choosedOptions[ParameterName.DeviceAddress])))
                {
                    _selectedDeviceAddress = ParameterConverter.ConvertDeviceAddress(choosedOptions[ParameterName.DeviceAddress]);
                    NotifyPropertyChanged("SelectedDeviceAddress");

                }
                else
                {

                    throw ParameterConverter.DeviceAddress_Exception;
                }
            }
            catch (Exception exception)
            {

                ContentErrors.Add(exception);
            }

           

            //------------------------------------------
            //SupplyVoltage 
            try
            {
                _selectedSupplyVoltage = ParameterConverter.ConvertSupplyVoltage(choosedOptions[ParameterName.SupplyVoltage]);
                NotifyPropertyChanged("SelectedSupplyVoltage");

            }
            catch (Exception exception)
            {

                ContentErrors.Add(exception);
            }
            //------------------------------------------
            //FeaturePin 
            try
            {
                _selectedFeaturePin = ParameterConverter.ConvertFeaturePin(choosedOptions[ParameterName.FeaturePin]);
                NotifyPropertyChanged("SelectedFeaturePin");

            }
            catch (Exception exception)
            {

                ContentErrors.Add(exception);
            }
            //------------------------------------------
            //VCMO
            try
            {
                _selectedVCMO = ParameterConverter.ConvertVCMO(choosedOptions[ParameterName.VCMO]);
                NotifyPropertyChanged("SelectedVCMO");

            }
            catch (Exception exception)
            {

                ContentErrors.Add(exception);
            }

            //------------------------------------------
            //SpecialFeature
            try
            {
                // The value is checked against SpecialFeature as it is currently filled. A value
                // not in that list records SpecialFeature_Exception and keeps the earlier
                // selection.
                if(CoreFunctions.ListContainsOption(SpecialFeature, ParameterConverter.ConvertSpecialFeature(choosedOptions[ParameterName.SpecialFeature])))
                {
                     _selectedSpecialFeature = ParameterConverter.ConvertSpecialFeature(choosedOptions[ParameterName.SpecialFeature]);
                     NotifyPropertyChanged("SelectedSpecialFeature");
                }
                else
                {
                    throw ParameterConverter.SpecialFeature_Exception;
                }
            }
            catch (Exception exception)
            {

                ContentErrors.Add(exception);
            }
            //----------------------------------------
            //FREQUENCY
            try
            {
                // A comma decimal separator is turned into a dot and written back into the
                // dictionary. For example, "12,5" becomes "12.5" and parses as 12.5 under en-US.
                if (choosedOptions[ParameterName.Frequency].Contains(","))
                {
                    choosedOptions[ParameterName.Frequency] = choosedOptions[ParameterName.Frequency].Replace(",", ".");
                }

                try
                {
                    Frequency = Convert.ToDecimal(choosedOptions[ParameterName.Frequency], System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                }
                catch (Exception)
                {

                    // Any conversion failure leaves Frequency at 0, and the finally block treats
                    // 0, whether parsed or the fallback, as invalid. It throws "Invalid
                    // Frequency", which the outer catch adds to ContentErrors, so the Frequency
                    // notification is raised only for a non-zero value.
                    Frequency = 0;
                }
                finally
                {
                    if (Frequency == 0) throw new Exception("Invalid Frequency");

                   

                    NotifyPropertyChanged("Frequency");


                }

            }

            catch (Exception exception)
            {

                ContentErrors.Add(exception);
            }
        }
        /// <summary>
        /// Generate Partnumber 
        /// </summary>
        /// <returns>String PartNumber</returns>
        public override String GeneratePartNumber()
        {
            // Keeps the first ten characters of the base part number, which must be at least that
            // long. The selection keys are then appended in the order shown.
            string partNumber = base.GeneratePartNumber().Substring(0, 10);
            // Frequency ends the string in fixed six-decimal en-US form, so 25 becomes "25.000000"
            // and 12.5 becomes "12.500000", matching the LenghtAfterDot of 6 that the families
            // set.
            partNumber += SelectedPackageSize.Key
                         + SelectedFrequencyStability.Key
                         + SelectedDeviceAddress.Key
                         + SelectedSupplyVoltage.Key
                         + SelectedFeaturePin.Key
                         + SelectedVCMO.Key
                         + SelectedSpecialFeature.Key
                         + Frequency.ToString("F6", System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            return partNumber;

        }
        /// <summary>
        /// Reset properties
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            // The base reset comes first. The selection then becomes a new M_DeviceOption rather
            // than null, which gives the setter's IsEqual call an object, and no notification is
            // raised here.
            _selectedSpecialFeature = new M_DeviceOption();
        }
       }

}
