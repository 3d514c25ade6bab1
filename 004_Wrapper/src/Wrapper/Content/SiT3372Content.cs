/*
 * Defines the SiT3372 content as one shared object on the plain VCXO model, which has no
 * special-feature option, with a frequency range of 1 to 220.
 */
using LibraryCore.Core;
using Wrapper.Core;
using LibraryCore;

namespace Wrapper.Content
{
    public class SiT3372Content : ContentVCXO
    {
        /// <summary>
        /// The constructor is private, so only GetObjectInstance creates the object. Initialize
        /// runs after Family, Min and Max are set.
        /// </summary>
        private SiT3372Content()
        {
            decimal stockFrequency_Min = 1, stockFrequency_Max = 220;

            this.Family = "SiT3372";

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
        /// Example: with signalling key S and package key P, this gives
        /// "SiT3372AI-SP2-XXXX000.FP000".
        /// </summary>
        protected override string GenerateFpPartnumber()
        {
            return Family + "AI-" + this.SelectedSignallingType.Key + this.SelectedPackageSize.Key +
                "2-XXXX000.FP000";
        }


        /// <summary>
        /// The first call builds the instance and later calls return the same object, so its state
        /// is shared.
        /// </summary>
        public static IBehaviour GetObjectInstance()
        {

            if (_instance == null)
            {

                _instance = new SiT3372Content();
            }

            return _instance;
        }

        #endregion
    }
}
