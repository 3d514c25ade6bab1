/*
 * Holds the selection state for a configurable part number and rebuilds a preview whenever any
 * input changes. Every Selected* setter and both frequency setters funnel into OptionChanged.
 * OptionChanged validates the frequency, asks the derived class to FilterOptions, then calls
 * Generate. Generate and the four parameter/JEDEC getters all require ValidateContent, which
 * checks frequency, option selection, record ID, restrictions and drive strength in that order.
 * Frequency limits and allowed decimals are set from Family inside the Frequency setter, so the
 * limits in force are those of the family current when the frequency is assigned. Validation
 * failures report through setLastError, which keeps LastError and InternalErrors in step.
 */
using System;
using System.Collections.Generic;
using LibraryCore.Models;

namespace LibraryCore
{
    /// <summary>
    /// Passed to CoreFunctions.CheckForRestrictions by CheckRestrictions; Allow is 0, so an
    /// uninitialised ExclusionType value reads as Allow.
    /// </summary>
    public enum ExclusionType
    {
        NotAllow = 1,
        Allow = 0
    };
}

namespace LibraryCore.Core
{
    public abstract partial class ContentSkeleton : BaseViewModel, IBehaviour
    {
        /// <summary>
        /// CheckDB_ID only requires this to be non-empty; an empty value makes ValidateContent
        /// report an unsupported combination.
        /// </summary>
        protected string _currentDB_RecordID;
        private string _family;
        protected string _partnumberPreview;

        protected List<M_DeviceOption> _frequencyStability;
        protected List<M_DeviceOption> _temperaruteRange;
        protected List<M_DeviceOption> _supplyVoltage;
        protected List<M_DeviceOption> _packageSize;
        protected List<M_DeviceOption> _driveStrength;

        protected M_DeviceOption _selectedFrequencyStability;
        protected M_DeviceOption _selectedTemperatureRange;
        protected M_DeviceOption _selectedSupplyVoltage;
        protected M_DeviceOption _selectedPackageSize;
        protected M_DeviceOption _selectedDriveStrength;


        /// <summary>
        /// Filled per family by the Frequency setter; they start at 0, so until a listed family
        /// sets them any positive frequency exceeds Max.
        /// </summary>
        private decimal _min;
        private decimal _max;
        private int _lenghtAfterDot;

        protected string _frequencyStr;
        protected decimal _frequency;
        private List<string> _fixedFrequency;
        /// <summary>
        /// Frequencies that FrequencyValidation rejects outright, even when they fall inside
        /// Min..Max.
        /// </summary>
        private List<decimal> _frequencyHoles;
        protected System.Windows.Media.SolidColorBrush _frequencyBackground;

        /// <summary>
        /// Consulted by CheckRestrictions against the selected stability, temperature and voltage
        /// keys.
        /// </summary>
        protected List<M_Restriction> _restrictions;

        private string _lastError;
        private List<Exception> _contentErrors;
        private List<string> _internalErrors;

        /// <summary>
        /// Lookup table CheckDriveStrength searches by drive strength key, formatted frequency and
        /// supply voltage key; no match fails validation.
        /// </summary>
        protected List<M_DriveStrength> _driveStrengthsBuffer;

        /// <summary>
        /// OptionChanged calls the derived FilterOptions before it generates the preview.
        /// </summary>
        public abstract void Parse(string partnubmer);
        public abstract void Refresh();
        public abstract void SetOptionLists();

        public abstract void FilterOptions();

        public abstract ProgramParametersContainer GetProgramParametersInClass(string partNumber);

        /// <summary>
        /// Tells CheckRestrictions how CoreFunctions.CheckForRestrictions should treat the
        /// restriction list.
        /// </summary>
        protected abstract ExclusionType GetAllowingExclusionValue();

        protected abstract void GetRestrictions(string inputValue);

        protected abstract void GetBuffer(string inputValue, bool inputValueIsCommercialFamily);

        protected abstract void GetDriveStrengths();

        /// <summary>
        /// These body builders are reached only through GetBodyOfValidContent, so they run just
        /// after ValidateContent has succeeded.
        /// </summary>
        protected abstract string GetProgramParametersBody();

        protected abstract string GetVerifyParametersBody();

        protected abstract string GetCheckOrientationParametersBody();

        protected abstract string GetJEDECContentBody();



        /// <summary>
        /// Raises a change for FpPartnumber before returning, so bindings re-read it against the
        /// now valid state. An invalid state throws instead of returning a partial part number.
        /// </summary>
        public virtual string Generate()
        {
            try
            {
                if (ValidateContent())
                {
                    NotifyPropertyChanged("FpPartnumber");
                    return GeneratePartNumber();
                }

                throw new Exception("Please select all the options");
            }
            catch (Exception)
            {
                throw;
            }
        }

        public virtual string GetProgramParameters()
        {
            return GetBodyOfValidContent(GetProgramParametersBody);
        }

        public virtual string GetVerifyParameters()
        {
            return GetBodyOfValidContent(GetVerifyParametersBody);
        }

        public virtual string GetCheckOrientationParameters()
        {
            return GetBodyOfValidContent(GetCheckOrientationParametersBody);
        }

        public virtual string GetJEDECContent()
        {
            return GetBodyOfValidContent(GetJEDECContentBody);
        }

        /// <summary>
        /// Runs the derived body builder only after a successful ValidateContent. Otherwise it
        /// throws the same message Generate uses, and LastError keeps what the failed check set.
        /// </summary>
        private string GetBodyOfValidContent(Func<string> body)
        {
            if (ValidateContent())
            {
                return body();
            }

            throw new Exception("Please select all the options");
        }

        /// <summary>
        /// Concatenates Family, a literal A, the temperature range key and the drive strength key:
        /// family F with keys E and 1 gives FAE1. Reading SelectedDriveStrength here may itself
        /// select the first list entry.
        /// </summary>
        public virtual string GeneratePartNumber()
        {
            var result = Family + 
                "A" + 
                SelectedTemperatureRange.Key +
                SelectedDriveStrength.Key;

            return result;
        }

        /// <summary>
        /// The checks stop at the first failure, and each later check assumes the earlier ones
        /// passed. A frequency failure returns false and keeps the message FrequencyValidation
        /// already set. The other checks replace LastError through setLastError.
        /// </summary>
        public virtual bool ValidateContent()
        {
            var frequency = Frequency;

            if (FrequencyValidation(frequency))
            {
                if (AllOptionsAreAlright())
                {
                    if (CheckDB_ID())
                    {
                        if (CheckRestrictions())
                        {
                            if (CheckDriveStrength())
                            {
                                // Only a full pass clears LastError.
                                LastError = string.Empty;
                                return true;
                            }
                            else
                            {
                                return setLastError("Drive Strength error");
                            }                            
                        }
                        else
                        {
                            return setLastError("The frequency stability and temperature range combination is not supported.");
                        }                        
                    }
                    else
                    {
                        return setLastError("Unsupported combination!");
                    }                    
                }
                else
                {
                    return setLastError("Not all options are selected!");
                }
            }
            else
            {
                return false;
            }
        }





        /// <summary>
        /// Re-filters the option lists and rebuilds PartnumberPreview. Any exception, including
        /// Generate's invalid-state exception, is swallowed and turns the preview into a
        /// placeholder.
        /// </summary>
        public virtual void OptionChanged()
        {
            try
            {
                var frequency = Frequency;

                if (FrequencyValidation(frequency))
                {
                    FilterOptions();

                    PartnumberPreview = Generate();

                    LastError = string.Empty;
                }
                else
                {
                    // An invalid frequency is routed into the catch so the preview is replaced;
                    // LastError keeps the message FrequencyValidation set.
                    throw new Exception();
                }
            }
            catch (Exception err)
            {
                // Only the database no-rows exception overwrites LastError; for other failures the
                // message left by validation stays visible.
                if (err.Message.Equals(CoreFunctions.DBRowsNotFound.Message))
                {
                    LastError = CoreFunctions.DBRowsNotFound.Message;
                    PartnumberPreview = "(please select all the options)";
                }
                else
                {
                    PartnumberPreview = "(please select all the options)";
                }
            }
        }

        public virtual void OnFrequencyStabilityChanged()
        {
            OptionChanged();
        }

        public virtual void OnTemperatureRangeChanged()
        {
            OptionChanged();
        }

        public virtual void OnSupplyVoltageChanged()
        {
            OptionChanged();
        }

        public virtual void OnPackageSizeChanged()
        {
            OptionChanged();
        }

        public virtual void OnFrequencyChanged()
        {
            OptionChanged();
        }

        public virtual void OnDriveStrengthChanged()
        {
            OptionChanged();
        }


        /// <summary>
        /// Resetting FrequencyStr runs the whole Frequency setter chain, including OptionChanged,
        /// while the old selections are still in place. The selections are then written straight to
        /// fields, so no further change handlers fire.
        /// </summary>
        public virtual void Clear()
        {
            if (FrequencyStr != "0")
            {
                FrequencyStr = "0";
            }

            PartnumberPreview = string.Empty;

            _selectedFrequencyStability = new M_DeviceOption();
            _selectedTemperatureRange = new M_DeviceOption();
            _selectedSupplyVoltage = new M_DeviceOption();
            _selectedPackageSize = new M_DeviceOption();
            // Drive strength resets to the first list entry rather than to a blank option; an
            // empty list falls back to a blank one.
            _selectedDriveStrength = DriveStrength.Count > 0 ? DriveStrength[0] :  new M_DeviceOption();

            _lastError = string.Empty;
            NotifyPropertyChanged("LastError");

            _internalErrors = new List<string>();
            NotifyPropertyChanged("InternalErrors");


            _contentErrors = new List<Exception>();
            NotifyPropertyChanged("ContentErrors");

            // FpPartnumber is computed on read, so this notification makes bindings re-evaluate it
            // against the cleared state.
            NotifyPropertyChanged("FpPartnumber");
        }


        /// <summary>
        /// Never null when read. The setter ignores null or empty values, so once set, Family
        /// cannot be cleared back to empty.
        /// </summary>
        public virtual string Family
        {
            get
            {
                if (string.IsNullOrEmpty(_family))
                    _family = "";

                return _family;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _family = value;
                    NotifyPropertyChanged("Family");
                }
            }
        }

        /// <summary>
        /// Empty or null text reads as "0".
        /// </summary>
        public virtual string FrequencyStr
        {
            get
            {
                if (string.IsNullOrEmpty(_frequencyStr))
                    _frequencyStr = "0";

                return _frequencyStr;
            }
            set
            {
                try
                {
                    // The raw text is stored before parsing, so FrequencyStr keeps what was typed
                    // even when it is not a number. Parsing uses en-US, so the decimal separator
                    // is a dot.
                    _frequencyStr = value;

                    Frequency = Convert.ToDecimal(value, System.Globalization.CultureInfo.GetCultureInfo("en-US"));

                    NotifyPropertyChanged("FrequencyStr");
                }
                catch (Exception)
                {
                    // A parse failure leaves Frequency untouched. An exception from the Frequency
                    // setter arrives here after that setter has reset the value to 0. Either way
                    // the field turns coral with an error.
                    var col = System.Windows.Media.Colors.LightCoral;
                    FrequencyBackground = new System.Windows.Media.SolidColorBrush(col);
                    LastError = "Frequency value entered is invalid";
                }

            }
        }

        public virtual decimal Frequency
        {
            get
            {
                return _frequency;
            }
            set
            {
                // Min, Max and LenghtAfterDot are set from Family before validation; a family not
                // listed keeps whatever limits were set last.
                const int localLenghtAfterDot = 6;

                switch (Family)
                {
                    case "SiT1614": Min = 1.0M; Max = 60M; LenghtAfterDot = 1; break;
                    case "SiT1602": Min = 220M; Max = 720M; LenghtAfterDot = 0; break;
                    case "SiT1569": Min = 100M; Max = 1100M; LenghtAfterDot = 0; break;
                    case "SiT1576": Min = 100M; Max = 1100M; LenghtAfterDot = 0; break;
                    case "SiT1579": Min = 100M; Max = 170M; LenghtAfterDot = 0; break;
                    case "SiT1581": Min = 100M; Max = 170M; LenghtAfterDot = 0; break;
                    case "SiT1557": Min = 100M; Max = 1100M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT1558": Min = 100M; Max = 1100M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT1559": Min = 100M; Max = 1100M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT1531": Min = 100M; Max = 1100M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT1532": Min = 100M; Max = 1100M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT3807": Min = 0.032768M; Max = 133M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT3808": Min = 0.032768M; Max = 103.5M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT3809": Min = 0.032768M; Max = 54.0M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT3803": Min = 0.032768M; Max = 1.0M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT3801": Min = 0.000032768M; Max = 0.001M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT8918": Min = 0.032768M; Max = 80.0M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT8008": Min = 0.000032768M; Max = 0.050M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT8521": Min = 32.0M; Max = 120.0M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT8924": Min = 0.032768M; Max = 6.0M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT8920": Min = 0.032768M; Max = 130.0M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT2001": Min = 8.0M; Max = 62.5M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT3372": Min = 8.0M; Max = 32.0M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT2024": Min = 115.0M; Max = 175.0M; LenghtAfterDot = localLenghtAfterDot; break;
                    case "SiT2020": Min = 115.0M; Max = 175.0M; LenghtAfterDot = localLenghtAfterDot; break;
                    // Limits depend on the selected stability key. A key of 1.5 or more allows
                    // 0.032768 to 36 with six decimals. A smaller key sets Min and Max both to 36,
                    // so only 36 with at most one decimal passes. The conversion is outside the
                    // try, so a non-numeric key throws before anything is stored.
                    case "SiT2044":
                        Max = 36.0M;
                        if (Convert.ToDecimal(_selectedFrequencyStability.Key) >= 1.5M)
                        {
                            Min = 0.032768M;
                            LenghtAfterDot = localLenghtAfterDot;
                        }
                        else
                        {
                            Min = 36.0M;
                            LenghtAfterDot = 1;
                        }
                        break;
                    default: break;
                }

                try
                {
                    // Colours the field from the result but stores the value either way, so an
                    // out-of-range frequency is still kept and reported.
                    if (FrequencyValidation(value))
                    {
                        var col = System.Windows.Media.Colors.LightGreen;
                        FrequencyBackground = new System.Windows.Media.SolidColorBrush(col);
                    }
                    else
                    {
                        var col = System.Windows.Media.Colors.LightCoral;
                        FrequencyBackground = new System.Windows.Media.SolidColorBrush(col);
                    }

                    _frequency = value;
                    // Keeps FrequencyStr in step when Frequency is set directly; decimal
                    // comparison ignores scale, so text like "25.0" stays as typed. Setting 25
                    // while the text is "0" writes "25", whose setter re-enters here once, finds
                    // the values equal and stops, so OnFrequencyChanged runs twice.
                    var freqStrToDecimal = Convert.ToDecimal(FrequencyStr, System.Globalization.CultureInfo.GetCultureInfo("en-US"));

                    if (_frequency != freqStrToDecimal)
                    {
                        FrequencyStr = _frequency.ToString("G", System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                    }

                    OnFrequencyChanged();

                    NotifyPropertyChanged("Frequency");
                }
                catch (Exception)
                {
                    // On failure both the value and its text drop to 0 before rethrowing. The text
                    // field is written directly so the FrequencyStr setter is not re-entered.
                    _frequency = 0;
                    _frequencyStr = _frequency.ToString("G", System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                    NotifyPropertyChanged("Frequency");
                    throw;
                }
            }
        }

        /// <summary>
        /// Null is ignored; an empty string is accepted and is what Clear uses.
        /// </summary>
        public virtual string PartnumberPreview
        {
            get
            {
                if (string.IsNullOrEmpty(_partnumberPreview))
                    _partnumberPreview = "";

                return _partnumberPreview;
            }

            set
            {
                if (value != null)
                {
                    _partnumberPreview = value;

                    NotifyPropertyChanged("PartnumberPreview");
                }
            }
        }

        /// <summary>
        /// Recomputed on each read. It is empty when validation fails or anything throws, otherwise
        /// whatever GenerateFpPartnumber returns, which is empty unless a derived class overrides
        /// it.
        /// </summary>
        public virtual string FpPartnumber
        {
            get
            {
                try
                {
                    if (ValidateContent())
                    {
                        return GenerateFpPartnumber();
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Starts white on first read; FrequencyValidation and the frequency setters replace it
        /// with green or coral.
        /// </summary>
        public System.Windows.Media.SolidColorBrush FrequencyBackground
        {
            get
            {
                if (_frequencyBackground == null)
                {
                    var col = System.Windows.Media.Colors.White;
                    _frequencyBackground = new System.Windows.Media.SolidColorBrush(col);
                    NotifyPropertyChanged("FrequencyBackground");
                }

                return _frequencyBackground;
            }
            set
            {
                if (value != null)
                {
                    _frequencyBackground = value;
                    NotifyPropertyChanged("FrequencyBackground");
                }
            }
        }

        /// <summary>
        /// Null assignments are ignored and notification fires only for a different list instance,
        /// so adding items to the existing list raises no change; the option lists below follow the
        /// same rule.
        /// </summary>
        public List<decimal> FrequencyHoles
        {
            get
            {
                if (_frequencyHoles == null)
                {
                    _frequencyHoles = new List<decimal>();
                }

                return _frequencyHoles;
            }
            set
            {
                if (value != null)
                {
                    if (_frequencyHoles != value)
                    {
                        _frequencyHoles = value;
                        NotifyPropertyChanged("FrequencyHoles");
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other lists, this accepts null, which the getter then replaces with an empty
        /// list. It also notifies on every assignment, even of the same instance.
        /// </summary>
        public virtual List<string> FixedFrequency
        {
            get
            {
                if (_fixedFrequency == null)
                {
                    _fixedFrequency = new List<string>();
                }

                return _fixedFrequency;
            }
            set
            {
                if (value != _fixedFrequency)
                {
                    _fixedFrequency = value;
                }

                NotifyPropertyChanged("FixedFrequency");
            }
        }

        public List<M_DeviceOption> FrequencyStability
        {
            get
            {
                if (_frequencyStability == null)
                {
                    _frequencyStability = new List<M_DeviceOption>();
                }

                return _frequencyStability;
            }
            set
            {
                if (value != null)
                {
                    if (_frequencyStability != value)
                    {
                        _frequencyStability = value;
                        NotifyPropertyChanged("FrequencyStability");
                    }
                }
            }
        }

        public List<M_DeviceOption> TemperatureRange
        {
            get
            {
                if (_temperaruteRange == null)
                {
                    _temperaruteRange = new List<M_DeviceOption>();
                }

                return _temperaruteRange;
            }
            set
            {
                if (value != null)
                {
                    if (_temperaruteRange != value)
                    {
                        _temperaruteRange = value;
                        NotifyPropertyChanged("TemperatureRange");
                    }
                }
            }
        }

        public List<M_DeviceOption> SupplyVoltage
        {
            get
            {
                if (_supplyVoltage == null)
                {
                    _supplyVoltage = new List<M_DeviceOption>();
                }

                return _supplyVoltage;
            }
            set
            {
                if (value != null)
                {
                    if (_supplyVoltage != value)
                    {
                        _supplyVoltage = value;
                        NotifyPropertyChanged("SupplyVoltage");
                    }
                }
            }
        }

        public List<M_DeviceOption> PackageSize
        {
            get
            {
                if (_packageSize == null)
                {
                    _packageSize = new List<M_DeviceOption>();
                }

                return _packageSize;
            }
            set
            {
                if (value != null)
                {
                    if (_packageSize != value)
                    {
                        _packageSize = value;
                        NotifyPropertyChanged("PackageSize");
                    }
                }
            }
        }



        /// <summary>
        /// Reads never return null. A change, judged by IsEqual against the current option, runs
        /// the change handler before the notification, so OptionChanged already sees the new
        /// selection.
        /// </summary>
        public M_DeviceOption SelectedFrequencyStability
        {
            get
            {
                if (_selectedFrequencyStability == null)
                {
                    _selectedFrequencyStability = new M_DeviceOption();
                }

                return _selectedFrequencyStability;
            }
            set
            {
                if (value != null)
                {
                    if (!_selectedFrequencyStability.IsEqual(value))
                    {
                        _selectedFrequencyStability = value;
                        OnFrequencyStabilityChanged();
                        NotifyPropertyChanged("SelectedFrequencyStability");
                    }
                }
            }
        }

        public M_DeviceOption SelectedTemperatureRange
        {
            get
            {
                if (_selectedTemperatureRange == null)
                {
                    _selectedTemperatureRange = new M_DeviceOption();
                }

                return _selectedTemperatureRange;
            }
            set
            {
                if (value != null)
                {
                    if (!_selectedTemperatureRange.IsEqual(value))
                    {
                        _selectedTemperatureRange = value;
                        OnTemperatureRangeChanged();
                        NotifyPropertyChanged("SelectedTemperatureRange");
                    }
                }
            }
        }

        public M_DeviceOption SelectedSupplyVoltage
        {
            get
            {
                if (_selectedSupplyVoltage == null)
                {
                    _selectedSupplyVoltage = new M_DeviceOption();
                }

                return _selectedSupplyVoltage;
            }
            set
            {
                if (value != null)
                {
                    if (!_selectedSupplyVoltage.IsEqual(value))
                    {
                        _selectedSupplyVoltage = value;
                        OnSupplyVoltageChanged();
                        NotifyPropertyChanged("SelectedSupplyVoltage");
                    }
                }
            }
        }

        public M_DeviceOption SelectedPackageSize
        {
            get
            {
                if (_selectedPackageSize == null)
                {
                    _selectedPackageSize = new M_DeviceOption();
                }

                return _selectedPackageSize;
            }
            set
            {
                if (value != null)
                {
                    if (!_selectedPackageSize.IsEqual(value))
                    {
                        _selectedPackageSize = value;
                        OnPackageSizeChanged();
                        NotifyPropertyChanged("SelectedPackageSize");
                    }
                }
            }
        }

        /// <summary>
        /// Reading with nothing selected assigns the first DriveStrength entry through the setter,
        /// which runs OnDriveStrengthChanged and so OptionChanged. A plain read can therefore
        /// trigger a full recompute.
        /// </summary>
        public M_DeviceOption SelectedDriveStrength
        {
            get
            {
                if (_selectedDriveStrength == null || _selectedDriveStrength.IsEmpty())
                {
                    SelectedDriveStrength = DriveStrength[0];
                }

                return _selectedDriveStrength;
            }
            set
            {
                if (value != null)
                {
                    if (!_selectedDriveStrength.IsEqual(value))
                    {
                        _selectedDriveStrength = value;
                        OnDriveStrengthChanged();
                        NotifyPropertyChanged("SelectedDriveStrength");
                    }
                }
            }
        }

        /// <summary>
        /// A missing list is replaced by one holding a single placeholder option, so
        /// DriveStrength[0] exists for SelectedDriveStrength and Clear.
        /// </summary>
        public virtual List<M_DeviceOption> DriveStrength
        {
            get
            {
                if (_driveStrength == null)
                {
                    _driveStrength = new List<M_DeviceOption>();
                    _driveStrength.Add(new M_DeviceOption("-", "-"));
                }

                return _driveStrength;
            }
            set
            {
                if (value != null)
                {
                    if (_driveStrength != value)
                    {
                        _driveStrength = value;
                        NotifyPropertyChanged("DriveStrength");
                    }
                }
            }
        }

        /// <summary>
        /// Notifies only when the text actually changes.
        /// </summary>
        public virtual string LastError
        {
            get
            {
                if (string.IsNullOrEmpty(_lastError))
                    _lastError = string.Empty;

                return _lastError;
            }
            set
            {
                if (_lastError != value)
                {
                    _lastError = value;
                    NotifyPropertyChanged("LastError");
                }
            }
        }

        public virtual List<Exception> ContentErrors
        {
            get
            {
                if (_contentErrors == null)
                {
                    _contentErrors = new List<Exception>();
                }

                return _contentErrors;
            }

            set
            {
                if (value != null)
                {
                    if (_contentErrors != value)
                    {
                        _contentErrors = value;
                        NotifyPropertyChanged("ContentErrors");
                    }
                }
            }
        }

        public virtual List<string> InternalErrors
        {
            get
            {
                if (_internalErrors == null)
                {
                    _internalErrors = new List<string>();
                }

                return _internalErrors;
            }

            set
            {
                if (value != null)
                {
                    if (_internalErrors != value)
                    {
                        _internalErrors = value;
                        NotifyPropertyChanged("InternalErrors");
                    }
                }
            }
        }

        /// <summary>
        /// When no list has been assigned, the placeholder entry is counted, giving 1.
        /// </summary>
        public virtual int DriveStrengthCount { get { return DriveStrength.Count; } }

        /// <summary>
        /// Min, Max and LenghtAfterDot ignore negative assignments and keep their previous value.
        /// </summary>
        protected decimal Min
        {
            get
            {
                return _min;
            }
            set
            {
                if (value >= 0)
                    _min = value;
            }
        }

        protected decimal Max
        {
            get
            {
                return _max;
            }
            set
            {
                if (value >= 0)
                    _max = value;
            }
        }

        protected int LenghtAfterDot
        {
            get
            {
                return _lenghtAfterDot;
            }
            set
            {
                if (value >= 0)
                    _lenghtAfterDot = value;
            }
        }





        /// <summary>
        /// Checks the hole list, then the range, then the decimal places. Any failure paints the
        /// field coral and sets LastError, while success clears LastError and leaves the colour to
        /// the caller. The four families in the first pair of range checks get kHz messages; every
        /// other family reaches the second pair and gets MHz messages.
        /// </summary>
        protected bool FrequencyValidation(decimal inFrequency)
        {
            if (!FrequencyHoles.Contains(inFrequency))
            {
                if (inFrequency < Min)
                {
                    if (Family == "SiT1576" || Family == "SiT1569" || Family == "SiT1579" || Family == "SiT1581")
                    {
                        var col = System.Windows.Media.Colors.LightCoral;
                        FrequencyBackground = new System.Windows.Media.SolidColorBrush(col);
                        return setLastError("The frequency should be greater or equal to " + Min.ToString("G", System.Globalization.CultureInfo.GetCultureInfo("en-US")) + " kHz");
                    }
                }

                if (inFrequency > Max)
                {
                    if (Family == "SiT1576" || Family == "SiT1569" || Family == "SiT1579" || Family == "SiT1581")
                    {
                        var col = System.Windows.Media.Colors.LightCoral;
                        FrequencyBackground = new System.Windows.Media.SolidColorBrush(col);

                        return setLastError("The frequency should be less than " + Max.ToString("G", System.Globalization.CultureInfo.GetCultureInfo("en-US")) + " kHz");
                    }
                }

                if (inFrequency < Min)
                {
                    var col = System.Windows.Media.Colors.LightCoral;
                    FrequencyBackground = new System.Windows.Media.SolidColorBrush(col);
                    return setLastError("The frequency should be greater or equal to " + Min.ToString("G", System.Globalization.CultureInfo.GetCultureInfo("en-US")) + "MHz");
                }
                if (inFrequency > Max)
                {
                    var col = System.Windows.Media.Colors.LightCoral;
                    FrequencyBackground = new System.Windows.Media.SolidColorBrush(col);
                    return setLastError("The frequency should be less than " + Max.ToString("G", System.Globalization.CultureInfo.GetCultureInfo("en-US")) + "MHz");
                }

                // Decimal places are counted on the current FrequencyStr text rather than on
                // inFrequency.
                if (FrequencyAfterDotValidation() == false)
                {
                    var col = System.Windows.Media.Colors.LightCoral;
                    FrequencyBackground = new System.Windows.Media.SolidColorBrush(col);
                    return false;
                }

                LastError = string.Empty;
                return true;
            }
            else
            {
                // A frequency in the hole list is rejected whatever the range, with a message that
                // it needs separate servicing.
                var col = System.Windows.Media.Colors.LightCoral;
                FrequencyBackground = new System.Windows.Media.SolidColorBrush(col);
                return setLastError("The configuration needs to be serviced by PriteDex USA");
            }
        }

        protected virtual bool CheckDB_ID()
        {
            if (string.IsNullOrEmpty(_currentDB_RecordID))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Delegates to CoreFunctions with the stability, temperature and voltage keys and the
        /// derived class's ExclusionType; package size takes no part.
        /// </summary>
        protected virtual bool CheckRestrictions()
        {
            ExclusionType allow = GetAllowingExclusionValue();

            if (CoreFunctions.CheckForRestrictions(_restrictions, SelectedFrequencyStability.Key, SelectedTemperatureRange.Key, SelectedSupplyVoltage.Key, allow))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Any non-empty lookup result passes. The frequency is formatted with G in en-US, which
        /// keeps a decimal's scale, so 25.0 is looked up as "25.0", not "25".
        /// </summary>
        protected virtual bool CheckDriveStrength()
        {
            decimal frequency = Frequency;
            if (!string.IsNullOrEmpty(CoreFunctions.GetDriveStrengthValue(_driveStrengthsBuffer, SelectedDriveStrength.Key, frequency.ToString("G", System.Globalization.CultureInfo.GetCultureInfo("en-US")), SelectedSupplyVoltage.Key)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Drive strength is left out here and checked separately by CheckDriveStrength.
        /// </summary>
        public virtual bool AllOptionsAreAlright()
        {
            if (CoreFunctions.CheckKeyValuePair(SelectedFrequencyStability) &&
                CoreFunctions.CheckKeyValuePair(SelectedTemperatureRange) &&
                CoreFunctions.CheckKeyValuePair(SelectedSupplyVoltage) &&
                CoreFunctions.CheckKeyValuePair(SelectedPackageSize))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Counts every character after the first dot; text without a dot always passes. With
        /// LenghtAfterDot 1, "12.34" leaves "34", two characters, and fails, while "12.3" passes.
        /// </summary>
        protected bool FrequencyAfterDotValidation()
        {
            int pos = this.FrequencyStr.IndexOf('.');
            pos = pos + 1;
            string str = null;

            if (pos > 0)
            {
                str = FrequencyStr.Substring(pos);
                if (str.Length > LenghtAfterDot)
                {
                    return setLastError("Frequency should have only " + LenghtAfterDot + " digits after dot");
                }
            }

            return true;
        }

        /// <summary>
        /// Pads FrequencyStr with zeros up to LenghtAfterDot decimals: with 6, "25" becomes
        /// "25.000000" and "25.5" becomes "25.500000". Text that already has more decimals is left
        /// as is. Assigning FrequencyStr re-runs the parse and the Frequency setter.
        /// </summary>
        protected void FrequencyAddAfterDotDigits()
        {
            string newStr = null;
            int i;
            int j = this.FrequencyStr.IndexOf('.');
            newStr = FrequencyStr;
            int digitsToAdd = 0;
            string existAfterDot = null;
            if (j > 0)
            {
                j += 1;
                existAfterDot = FrequencyStr.Substring(j);
                if (existAfterDot.Length <= LenghtAfterDot)
                {
                    digitsToAdd = LenghtAfterDot - existAfterDot.Length;
                }

            }
            else
            {
                digitsToAdd = LenghtAfterDot;
                newStr += '.';
            }

            for (i = 0; i < digitsToAdd; i++)
                newStr += "0";

            FrequencyStr = newStr;
        }



        protected virtual string GenerateFpPartnumber() { return string.Empty; }





        /// <summary>
        /// Tells whether Frequency equals one entry of a list split on CoreFunctions.ListDivider;
        /// entries 10 and 25 with Frequency 25 give true. A zero Frequency never matches, and an
        /// entry that is not an en-US number throws to the caller.
        /// </summary>
        protected bool CheckFrequencyList(string in_frequency)
        {
            if (Frequency == 0)
                return false;

            char div = CoreFunctions.ListDivider;

            try
            {
                string[] values = in_frequency.Split(div);
                decimal value;

                for (int i = 0; i < values.Length; ++i)
                {
                    value = Convert.ToDecimal(values[i], System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                    if (value == Frequency)
                        return true;
                }

                return false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Tells whether Frequency lies within an inclusive low/high pair split on
        /// CoreFunctions.FrequencyRangeDivider; bounds 10 and 50 accept both 10 and 50. Unlike
        /// CheckFrequencyList, a zero Frequency passes. Text that does not split into exactly two
        /// parts, or does not parse, throws.
        /// </summary>
        protected bool CheckFrequencyRange(string in_frequency)
        {
            if (Frequency == 0)
                return true;

            char div = CoreFunctions.FrequencyRangeDivider;

            string[] values = in_frequency.Split(div);
            if (values.Length != 2)
                throw new Exception("Incorrect frequeny format.");

            decimal low;
            decimal high;

            try
            {
                low = Convert.ToDecimal(values[0], System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                high = Convert.ToDecimal(values[1], System.Globalization.CultureInfo.GetCultureInfo("en-US"));

                if (Frequency >= low && Frequency <= high)
                    return true;

                return false;
            }
            catch (Exception)
            {
                throw;
            }
        }



        /// <summary>
        /// InternalErrors ends up holding only the latest message. Returning false lets callers
        /// return its result directly.
        /// </summary>
        private bool setLastError(string error)
        {
            LastError = error;
            InternalErrors.Clear();
            InternalErrors.Add(error);

            return false;
        }
    }
}
