namespace Wrapper
{
    using System;

    using LibraryCore;

    using Wrapper.Core;

    public class DBHelper
    {
        #region Static Methods

        public static IBehaviour CreateContent(string inputString)
        {
            IBehaviour content;
            string familyCompare;
            string family = null;

            content = null;
            familyCompare = null;

            if (!string.IsNullOrEmpty(inputString))
            {
                inputString = PartnumberAdapter(inputString);
                if (inputString.Length > 7)
                {
                    family = inputString.Substring(0, 7);
                    content = Wrapper.Content.ContentFactory.CreateContent(family);
                    content.Parse(inputString);
                }
                else
                {
                    content = Wrapper.Content.ContentFactory.CreateContent(inputString);
                }

                return content;
            }

            familyCompare = "Input string bad format";
            throw new Exception(familyCompare);
        }

        private static IBehaviour AutoDetection(IBehaviour content)
        {
            BaseContent baseContent = null;
            baseContent = (BaseContent)content;

            IBehaviour singlton = baseContent;
            return singlton;
        }

        public static IBehaviour AutoDetection(string inputString)
        {
            IBehaviour content = null;

            content = CreateContent(inputString);

            if (inputString.Length != 7)
            {
                content = AutoDetection(content);
            }

            IBehaviour singlton = content;

            return singlton;
        }

        private static string PartnumberAdapter(string partnumber)
        {
            string part2;
            string part1 = null;

            part2 = null;

            part1 = partnumber.Substring(0, 3);
            part2 = partnumber.Substring(3);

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
                    char lastChar = partnumber[partnumber.Length - 1];
                    // ReSharper disable once UnusedVariable
                    int tempResult = int.Parse(lastChar.ToString());
                }
                catch (Exception)
                {
                    partnumber = partnumber.Substring(0, partnumber.Length - 1);
                }
            }
            else
            {
                if (part1!="SiT")
                {
                    partnumber = "SiT" + part2;
                }
                else
                {
                    partnumber = part1 + part2;
                }
            }

            string result = partnumber;

            return result;
        }

        #endregion
    }
}
