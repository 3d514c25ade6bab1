/*
 * Maps a family string to that family's shared content object, then resets and refreshes it before
 * handing it back. The caller gets the same cached instance each time, so earlier selections on it
 * are wiped by this call.
 */
using System;
using LibraryCore.Core;
using LibraryCore;

namespace Wrapper.Content
{
    public class ContentFactory
    {
        #region Methods

        /// <summary>
        /// Each test compares the exact, case-sensitive text, so "sit3342" matches nothing. A null
        /// family throws NullReferenceException on the first Equals.
        /// </summary>
        public static IBehaviour CreateContent(string family)
        {
            IBehaviour instance = null;

            if (family.Equals("SiT9346"))
            {
                instance = SiT9346Content.GetObjectInstance();
            }

            if (family.Equals("SiT9347"))
            {
                instance = SiT9347Content.GetObjectInstance();
            }

            if (family.Equals("SiT9365"))
            {
                instance = SiT9365Content.GetObjectInstance();
            }

            if (family.Equals("SiT9366"))
            {
                instance = SiT9366Content.GetObjectInstance();
            }

            if (family.Equals("SiT9367"))
            {
                instance = SiT9367Content.GetObjectInstance();
            }

            if (family.Equals("SiT9386"))
            {
                instance = SiT9386Content.GetObjectInstance();
            }

            if (family.Equals("SiT9387"))
            {
                instance = SiT9387Content.GetObjectInstance();
            }

            if (family.Equals("SiT3342"))
            {
                instance = SiT3342Content.GetObjectInstance();
            }

            if (family.Equals("SiT3343"))
            {
                instance = SiT3343Content.GetObjectInstance();
            }

            if (family.Equals("SiT3372"))
            {
                instance = SiT3372Content.GetObjectInstance();
            }

            if (family.Equals("SiT3373"))
            {
                instance = SiT3373Content.GetObjectInstance();
            }
            // Clear runs before Refresh, so the shared instance is emptied before it is reloaded
            // for the new caller.
            if (instance != null)
            {
                instance.Clear();
                instance.Refresh();
            }
            else
            {
                // Any family not named above ends here, including an empty string.
                throw new Exception("Device not supported.");
            }

            return instance;
        }

        #endregion
    }
}
