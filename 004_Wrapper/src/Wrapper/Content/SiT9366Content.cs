/*
 * Configures the SiT9366 family from Min 1 to Max 220, with six digits after the point, using
 * pin-only option handling. Initialize is called after these values are set, and the private
 * constructor makes GetObjectInstance the only source of the object.
 */
using System;
using System.Windows;
using LibraryCore;
using LibraryCore.Core;
using LibraryCore.Models;
using Wrapper.Core;

namespace Wrapper.Content
{
        public class SiT9366Content : ContentWithSignalType_Pin
        {
            private static IBehaviour _instance;

            private SiT9366Content()
            {
                int Sit9366_Min = 1;
                int Sit9366_Max = 220;
                Family = "SiT9366";
                this.Min = Sit9366_Min;
                this.Max = Sit9366_Max;
                LenghtAfterDot = 6;// значение после запятой
                this.Initialize();
            }

            /// <summary>
            /// Returns an empty string when the stability key is "F". Otherwise signalling key S
            /// and package key P give "SiT9366AI-SP1-XXX000.FP000".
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
                    result = this.Family + "AI-" + this.SelectedSignallingType.Key + this.SelectedPackageSize.Key
                        + "1" + "-" + @"XXX000" + @".FP000";
                }
                return result;
            }

            /// <summary>
            /// The first call creates the shared instance; later calls reuse it.
            /// </summary>
            public static IBehaviour GetObjectInstance()
            {
                if (_instance == null)
                {
                    _instance = new SiT9366Content();
                }
                return _instance;
            }


        }
    }
