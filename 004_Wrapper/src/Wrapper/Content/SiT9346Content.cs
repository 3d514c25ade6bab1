/*
 * Configures the SiT9346 family with Min 1, Max 220, six digits after the point, and the inherited
 * pin and special-feature options. Initialize is called last, so these values are set before it
 * runs.
 */
using System;
using System.Windows;
using LibraryCore;
using LibraryCore.Core;
using Wrapper.Core;

namespace Wrapper.Content
{
    public class SiT9346Content : ContentWithSignalType_PinAndSpecialFeatures
    {
        private static IBehaviour _instance;

        private SiT9346Content()
        {
            int Sit9346_Min = 1;
            int Sit9346_Max = 220;
            Family = "SiT9346";
            this.Min = Sit9346_Min;
            this.Max = Sit9346_Max;
            LenghtAfterDot = 6;// значение после запятой
            this.Initialize();
        }

        /// <summary>
        /// Returns an empty string when the stability key is "F". Otherwise signalling key S and
        /// package key P give "SiT9346AI-SP1-XXX000.FP000".
        /// </summary>
        protected override string GenerateFpPartnumber()
        {
            string result;
            if (this.SelectedFrequencyStability.Key.Equals("F"))
            {
                result = string.Empty;
            }
            else
            {
                result = this.Family + "AI-" + this.SelectedSignallingType.Key + this.SelectedPackageSize.Key + "1" + "-" + 
                    @"XXX000" + @".FP000";
            }
            return result;
        }

        /// <summary>
        /// Builds the object on the first call and returns that same object afterwards; the private
        /// constructor leaves this as the only way to get one.
        /// </summary>
        public static IBehaviour GetObjectInstance()
        {
            if (_instance == null)
            {
                _instance = new SiT9346Content();
            }
            return _instance;
        }

    }
}
