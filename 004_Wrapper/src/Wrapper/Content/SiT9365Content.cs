/*
 * Configures the SiT9365 family from Min 25 to Max 325, with six digits after the point, on top of
 * the pin-only option handling. A single shared instance is exposed through GetObjectInstance.
 */
using System;
using System.Windows;
using LibraryCore;
using LibraryCore.Core;
using LibraryCore.Models;
using Wrapper.Core;

namespace Wrapper.Content
{
        public class SiT9365Content : ContentWithSignalType_Pin
        {
            private static IBehaviour _instance;

            private SiT9365Content()
            {
                int Sit9365_Min = 25;
                int Sit9365_Max = 325;
                Family = "SiT9365";
                this.Min = Sit9365_Min;
                this.Max = Sit9365_Max;
                LenghtAfterDot = 6;// значение после запятой
                this.Initialize();
            }

            /// <summary>
            /// No stability key is checked here. Signalling key S and package key P give
            /// "SiT9365AI-SP1-XXX000.FP000".
            /// </summary>
            protected override string GenerateFpPartnumber()
            {
                string result = this.Family + "AI-" + this.SelectedSignallingType.Key + this.SelectedPackageSize.Key + "1" + "-" +
                    @"XXX000" + @".FP000";
                return result;
            }

            /// <summary>
            /// Builds the instance on the first call and returns it on every later call.
            /// </summary>
            public static IBehaviour GetObjectInstance()
            {
                if (_instance == null)
                {
                    _instance = new SiT9365Content();
                }
                return _instance;
            }


        }
    }
