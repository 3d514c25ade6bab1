/*
 * Supplies the SiT5156 family as one shared content object on the plain device-address content,
 * without special features. Its range is 1 to 60 with six digits after the dot.
 */
using System;
using Wrapper.Helpers;
using Wrapper.Core;
using LibraryCore;
using LibraryCore.Core;
using LibraryCore.Models;

namespace Wrapper.Core
{
    namespace Content
    {
        public class SiT5156Content : ContentWithDeviceAddress
        {
            private static IBehaviour _instance;

            private SiT5156Content()
                : base()
            {
                int tempStart = 1;
                int tempEnd = 60;

                Family = "SiT5156";
                Min = tempStart;
                Max = tempEnd;
                LenghtAfterDot = 6;
                // Initialize runs only after the family name, range and decimal places are set.
                Initialize();
            }
            protected override String GenerateFpPartnumber()
            {
            string partnumber = Family + "A" + SelectedTemperatureRange.Key + "-" + SelectedPackageSize.Key + SelectedFrequencyStability.Key + SelectedDeviceAddress.Key + "XXXX000.FP0000";
                return partnumber;
            }

            public static IBehaviour GetObjectInstance()
            {

                if (_instance == null)
                {

                    // The object is built only once; later calls, including those from
                    // ContentFactory, get this same object.
                    _instance = new SiT5156Content();
                }
                return _instance;
            }
        }
    }
}
