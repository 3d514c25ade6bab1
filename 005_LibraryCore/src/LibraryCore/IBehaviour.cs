/*
 * Sets the contract for driving a part-number configurator: parse or clear state, set Family and
 * Frequency, then validate and generate the part number and its parameter texts, with the error
 * properties reporting why validation failed.
 */
using System;
using System.Collections.Generic;
using LibraryCore.Core;

namespace LibraryCore
{
    public interface IBehaviour
    {
        void Parse(string partnubmer);

        string Generate();

        string GetProgramParameters();

        string GetVerifyParameters();

        string GetCheckOrientationParameters();

        string GetJEDECContent();

        ProgramParametersContainer GetProgramParametersInClass(string partNumber);

        void Refresh();

        bool ValidateContent();

        void Clear();

        List<Exception> ContentErrors { get; set; }

        List<string> InternalErrors { get; set; }

        string LastError { get; set; }

        decimal Frequency { get; set; }

        List<string> FixedFrequency { get; set; }

        string Family { get; set; }

        string PartnumberPreview { get; set; }

        string FpPartnumber { get; }

        int DriveStrengthCount { get; }
    }
}
