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
            content = null;
            if (!string.IsNullOrEmpty(inputString))
            {
                inputString = PartnumberAdapter(inputString);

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
                string exception = "Input string bad format";
                throw new Exception(exception);
            }
        }

        private static IBehaviour AutoDetection(IBehaviour content)
        {
            
                    
                BaseContent baseContent = null;
                
                    baseContent = (BaseContent)content;
               
            
            

            return baseContent;
        }




        public static IBehaviour AutoDetection(String inputString)
        {

            IBehaviour content = null;


            content = CreateContent(inputString);

            if (inputString.Length != 7)
                content = AutoDetection(content);
            
            return content;
        }


        private static String PartnumberAdapter(String partnumber)
        {
            string inputString = null;
            string SiT_adapted = null;


            inputString = null;
            SiT_adapted = partnumber.Substring(0, 3);
            inputString = partnumber.Substring(3);

            if (partnumber.Length > 7)
            {
                inputString = inputString.ToUpper();

                if (SiT_adapted != "SiT")
                {
                    partnumber = "SiT" + inputString;
                }
                else
                {
                    partnumber = SiT_adapted + inputString;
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
                if (SiT_adapted != "SiT")
                {
                    partnumber = "SiT" + inputString;

                }
                else
                {
                    partnumber = SiT_adapted + inputString;
                }

            }



            return partnumber;
        }
    }
}
