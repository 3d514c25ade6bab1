/*
 * Configures the SiT9387 family for the range above 220 up to Max 725, with six digits after the
 * point, on the pin-only option handling. One instance is shared through GetObjectInstance.
 */
using System;
using System.Windows;
using LibraryCore;
using LibraryCore.Core;
using LibraryCore.Models;
using Wrapper.Core;

namespace Wrapper.Content
{
        public class SiT9387Content : ContentWithSignalType_Pin
        {
            private static IBehaviour _instance;

            private SiT9387Content()
            {
                int Sit9387_Max = 725;
                Family = "SiT9387";
                // The double 220.000001 becomes a decimal just over 220, so this range follows
                // SiT9386's 1 to 220 without sharing its upper value.
                this.Min = Convert.ToDecimal(220.000001);
                this.Max = Sit9387_Max;
                LenghtAfterDot = 6;// значение после запятой
                this.Initialize();
            }

            /// <summary>
            /// Returns empty for stability key "F". Otherwise signalling key S and package key P
            /// give "SiT9387AI-SP1-XXX000.FP000".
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
                    result = this.Family + "AI-" + this.SelectedSignallingType.Key + this.SelectedPackageSize.Key + 
                        "1" + "-" + @"XXX000" + @".FP000";
                }
                return result;
            }

            /// <summary>
            /// Creates the instance on the first call and returns the same object afterwards.
            /// </summary>
            public static IBehaviour GetObjectInstance()
            {
                if (_instance == null)
                {
                    _instance = new SiT9387Content();
                }
                return _instance;
            }


        }
    }
