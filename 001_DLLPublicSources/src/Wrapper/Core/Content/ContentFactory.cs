/*
 * Maps a family string to its content object and hands that object back after a reset. Each of the
 * thirteen if blocks compares the string exactly, and case-sensitively, with one family name, and
 * fetches that class's shared instance through GetObjectInstance. Because the instances are
 * per-class singletons, every caller that asks for the same family gets the same object.
 */
using System;
using Wrapper.Core;


using Wrapper.Core.Content;
using LibraryCore;

namespace Wrapper.Core
{
    namespace Content
    {
       public class ContentFactory
    {
        public static IBehaviour CreateContent(string family)
        {
            // Stays null when no name matches, which leads to the "Device not supported."
            // exception below. The family argument must not be null, since Equals is called on it.
            IBehaviour content = null;
            if (family.Equals("SiT5146"))
            {
                content = SiT5146Content.GetObjectInstance();

            }
            if (family.Equals("SiT5147"))
            {
                content = SiT5147Content.GetObjectInstance();

            }
            if (family.Equals("SiT5155"))
            {
                content = SiT5155Content.GetObjectInstance();

            }
            if (family.Equals("SiT5156"))
            {
                content = SiT5156Content.GetObjectInstance();

            }
            if (family.Equals("SiT5157"))
            {
                content = SiT5157Content.GetObjectInstance();

            }
            if (family.Equals("SiT5346"))
            {
                content = SiT5346Content.GetObjectInstance();

            }
            if (family.Equals("SiT5347"))
           {
                content = SiT5347Content.GetObjectInstance();

            }
            if (family.Equals("SiT5348"))
            {
                content = SiT5348Content.GetObjectInstance();

            }
            if (family.Equals("SiT5349"))
           {
               content = SiT5349Content.GetObjectInstance();

            }
            if (family.Equals("SiT5356"))
            {
                content = SiT5356Content.GetObjectInstance();

            }
            if (family.Equals("SiT5357"))
            {
                content = SiT5357Content.GetObjectInstance();

            }
            if (family.Equals("SiT5358"))
            {
                content = SiT5358Content.GetObjectInstance();

            }
            if (family.Equals("SiT5359"))
            {
                content = SiT5359Content.GetObjectInstance();

            }


            // Clear and then Refresh run on every request, not only when the instance is first
            // created. Any later caller therefore gets the shared object after both have run
            // again.
            if (content != null)
            {
                content.Clear();
                content.Refresh();
                return content;
            }
            else
            {
                throw new Exception("Device not supported.");
            }
        }
    }
    }
   }
