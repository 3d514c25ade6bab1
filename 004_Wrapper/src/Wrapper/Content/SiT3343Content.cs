/*
 * Defines the SiT3343 content as one shared object on the VCXO-with-special-features model,
 * covering 220 to 725, the range that starts where SiT3342 ends.
 */
using LibraryCore.Core;
using Wrapper.Core;
using LibraryCore;

namespace Wrapper.Content
{
    public class SiT3343Content : ContentVCXOWithSpecialFeatures
    {
        /// <summary>
        /// The constructor is private, so GetObjectInstance is the only way in. Initialize runs
        /// once Family, Min and Max hold their values.
        /// </summary>
        private SiT3343Content()
        {
            decimal stockFrequency_Min = 220, stockFrequency_Max = 725;

            this.Family = "SiT3343";

            this.Min = stockFrequency_Min;
            this.Max = stockFrequency_Max;
            this.LenghtAfterDot = 6;

            this.Initialize();
        }

        #region Properties

        private static IBehaviour _instance;

        #endregion

        #region Methods

        /// <summary>
        /// Example: with signalling key S and package key P, this yields
        /// "SiT3343AI-SP2-XXXX000.FP000".
        /// </summary>
        protected override string GenerateFpPartnumber()
        {
            return Family + "AI-" + this.SelectedSignallingType.Key + this.SelectedPackageSize.Key +
                "2-XXXX000.FP000";
        }


        /// <summary>
        /// The instance is created lazily on the first call and reused after that, so selections
        /// persist between callers.
        /// </summary>
        public static IBehaviour GetObjectInstance()
        {

            if (_instance == null)
            {

                _instance = new SiT3343Content();
            }

            return _instance;
        }

        #endregion
    }
}
