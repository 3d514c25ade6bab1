/*
 * Holds an ordered list of size/value pairs and renders the first 61 as a PROGRAM or VERIFY
 * command string or as JEDEC fuse text. Create fills the list in the order the output reads it:
 * caller settings, then the frequency under size 12, then the stored fields. Each output pads
 * every value with '_' or cuts it to the length given by its key, so a field's position in the
 * list decides where it lands.
 */
using LibraryCore.Models;
using System;
using System.Collections.Generic;

namespace LibraryCore.Core
{
    public class ProgramParametersContainer
    {
        private List<KeyValuePair<string, string>> _parameters;
        public virtual List<KeyValuePair<string, string>> Parameters
        {
            get
            {
                if (_parameters == null)
                {
                    _parameters = new List<KeyValuePair<string, string>>();
                }
                return _parameters;
            }
            set
            {
                // A null assignment or the same list is ignored, so the getter never returns null.
                if (value != null && value != _parameters)
                {
                    _parameters = value;
                }
            }
        }

        /// <summary>
        /// The 61 program fields of a record: the host's settings, the frequency in MHz, then the record's
        /// stored fields ("size:value" separated by CoreFunctions.ListDivider).
        /// </summary>
        public static ProgramParametersContainer Create(List<KeyValuePair<string, string>> settings, decimal frequency, string storedFields)
        {
            ProgramParametersContainer container = new ProgramParametersContainer();
            container.Parameters.AddRange(settings);
            // F6 with en-US gives a dot decimal, e.g. 25 becomes "25.000000", which size 12 later
            // pads to "25.000000___".
            container.Parameters.Add(new KeyValuePair<string, string>("12", frequency.ToString("F6", System.Globalization.CultureInfo.GetCultureInfo("en-US"))));
            foreach (string field in storedFields.Split(CoreFunctions.ListDivider))
            {
                // Each field needs a ':'. Without one, sizeAndValue[1] throws
                // IndexOutOfRangeException, and the same happens for an empty storedFields; text
                // after a second ':' is dropped.
                string[] sizeAndValue = field.Split(':');
                container.Parameters.Add(new KeyValuePair<string, string>(sizeAndValue[0], sizeAndValue[1]));
            }

            return container;
        }

        public string GetProgramString()
        {
            String result = "PROGRAM(";
            // Parameters must hold at least 61 entries or the indexer throws; extra entries are
            // ignored.
            for (int i = 0; i < 61; i++)
            {
                KeyValuePair<string, string> sizeValuePair = Parameters[i];

                result += GetValueWithCorrectlySize(sizeValuePair.Value, sizeValuePair.Key);

                result += ",";
                // The closing parenthesis follows the last comma, so the string ends ",)".
                if (i == 60)
                {
                    result += ")";
                }
            }

            return result;
        }

        public string GetVerifyString()
        {
            // Same fields as the PROGRAM string; only the leading word is swapped.
            return "VERIFY" + GetProgramString().Substring("PROGRAM".Length);
        }

        /// <summary>
        /// The 61 program fields as a JEDEC (JESD3) file: each character of the sized fields gives
        /// eight fuses, least significant bit first.
        /// </summary>
        public string GetJEDECContent()
        {
            string fuses = "";
            int fuseChecksum = 0;
            for (int i = 0; i < 61; i++)
            {
                foreach (char character in GetValueWithCorrectlySize(Parameters[i].Value, Parameters[i].Key))
                {
                    // Casting to byte keeps only the low eight bits of each character, the same
                    // bits that become fuses.
                    fuseChecksum += (byte)character;
                    for (int bit = 0; bit < 8; bit++)
                    {
                        // Appending the int adds "0" or "1", e.g. 'A' (0x41) gives "10000010".
                        fuses += (character >> bit) & 1;
                    }
                }
            }

            // STX and ETX frame the transmission; QF is the fuse count, eight per character, and C
            // is the 16-bit fuse sum in four hex digits.
            string content = "\x02*\nQF" + fuses.Length + "*\nF0*\nL0 " + fuses + "*\nC" + (fuseChecksum & 0xFFFF).ToString("X4") + "*\n\x03";
            int transmissionChecksum = 0;
            foreach (char character in content)
            {
                // Sums every character from STX through ETX inclusive, kept to 16 bits.
                transmissionChecksum += character;
            }

            return content + (transmissionChecksum & 0xFFFF).ToString("X4");
        }

        private string GetValueWithCorrectlySize(string value, string size)
        {

            // A non-numeric key throws FormatException, and a null value throws
            // NullReferenceException at value.Length.
            int sizeInt = Convert.ToInt32(size);

            if (value.Length > sizeInt)
                return value.Substring(0, sizeInt);
            else if (value.Length < sizeInt)
            {
                int padding = sizeInt - value.Length;
                for (int i = 0; i < padding; i++)
                {
                    value = value + "_";
                }

                return value;
            }
            else
                return value;
        }
    }
}
