/*
 * Returns the ProgramParameters of the first entry whose id equals the given one, compared
 * ordinally and case-sensitively, or an empty string when no entry matches.
 */
namespace Wrapper.Helpers
{
    public class CommonHelper
    {
        public static string GetProgramParametersString(System.Collections.Generic.List<M_PNDeviceOptions> buffer, string id)
        {
            string result = "";
            for (int i = 0; i < buffer.Count; i++)
            {
                if (buffer[i].id.Equals(id))
                {
                    result = buffer[i].ProgramParameters;
                    break;
                }
            }
            return result;
        }

        
    }
}
