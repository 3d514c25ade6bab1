/*
 * Supplies the SiT5359 family as one lazily created shared object on the plain device-address
 * content, without special features. It covers the range just above 60 to 220.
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
        public class SiT5359Content : ContentWithDeviceAddress
        {
            private static IBehaviour _instance;

            private SiT5359Content()
                : base()
            {
                int tempEnd = 220;

                Family = "SiT5359";
                // Converting 60.000001 gives 60.000001m, so this range starts one sixth-decimal
                // step above the 60 where SiT5358 ends.
                Min = Convert.ToDecimal(60.000001);
                Max = tempEnd;
                LenghtAfterDot = 6;
                Initialize();
            }
           protected override String GenerateFpPartnumber()
            {
                // With the placeholder keys T, P, S and D this yields SiT5359AT-PSD plus the fixed
                // literal suffix.
                string partnumber = Family + "A" + SelectedTemperatureRange.Key + "-" + SelectedPackageSize.Key + SelectedFrequencyStability.Key + SelectedDeviceAddress.Key + "XXXX000.FP0000";
                return partnumber;
            }

            public static IBehaviour GetObjectInstance()
            {

                if (_instance == null)
                {

                    _instance = new SiT5359Content();
                }
                return _instance;
            }
        }
    }
}
