/*
 * Turns a raw input string into a content object. PartnumberAdapter normalizes the string,
 * ContentFactory supplies the family's shared instance, and input longer than seven characters is
 * also parsed into that instance. AutoDetection goes through CreateContent and, unless the
 * original input has exactly seven characters, passes the result through a cast to BaseContent.
 */
using System;
using Wrapper.Core;
using LibraryCore;

using Wrapper.Core.Content;




namespace Wrapper
{
    public class DBHelper
    {

        public static IBehaviour CreateContent(String inputString)
        {
            IBehaviour content = null;
            String family = null;
            if (!string.IsNullOrEmpty(inputString))
            {
                inputString = PartnumberAdapter(inputString);

                // For longer input, the first seven characters select the family and the whole
                // string is parsed. Shorter or seven-character input is itself taken as the family
                // name, so an unknown one ends in the factory's exception.
                if (inputString.Length > 7)
                {
                    family = inputString.Substring(0, 7);
                    content = ContentFactory.CreateContent(family);

                    content.Parse(inputString);

                }
                else
                {
                    content = ContentFactory.CreateContent(inputString);
                }


                return content;
            }
            else
            {
                throw new Exception("Input string bad format");
            }
        }

        private static IBehaviour AutoDetection(IBehaviour content)
        {
            
                    
                // Throws InvalidCastException when the content is not a BaseContent.
                BaseContent baseContent = (BaseContent)content;
               
            
            

            return baseContent;
        }




        public static IBehaviour AutoDetection(String inputString)
        {

            IBehaviour content = CreateContent(inputString);

            if (inputString.Length != 7)
                content = AutoDetection(content);
            
            return content;
        }


        /// <summary>
        /// Requires at least three characters, and the first three always become "SiT". Beyond
        /// seven characters, the rest is uppercased and one trailing non-digit is dropped. For
        /// example, "sit5146x" gives "SiT5146X" and then "SiT5146", which CreateContent treats as a
        /// bare family.
        /// </summary>
        private static String PartnumberAdapter(String partnumber)
        {
            string part1 = partnumber.Substring(0, 3);
            string part2 = partnumber.Substring(3);

            if (partnumber.Length > 7)
            {
                part2 = part2.ToUpper();

                if (part1 != "SiT")
                {
                    partnumber = "SiT" + part2;
                }
                else
                {
                    partnumber = part1 + part2;
                }

                try
                {
                    int.Parse(partnumber[partnumber.Length - 1].ToString());

                }
                catch (Exception)
                {

                    partnumber = partnumber.Substring(0, partnumber.Length - 1);
                }

            }
            else
            {
                if (part1 != "SiT")
                {
                    partnumber = "SiT" + part2;

                }
                else
                {
                    partnumber = part1 + part2;
                }

            }



            return partnumber;
        }
    }
}
