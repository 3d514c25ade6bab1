// Example host of 004_Wrapper (and, built with PUBLIC_SOURCES, of 001_DLLPublicSources): opens each argument
// (a family or a full part number) as a host application does and prints what the content gives.
using System;
using System.Linq;
using LibraryCore;
using LibraryCore.Core;
using LibraryCore.Models;
using Wrapper;

namespace WrapperExample
{
    class Program
    {
        /// <summary>
        /// Each argument is handled on its own, so a bad one prints an error line and the loop
        /// moves on to the next.
        /// </summary>
        static void Main(string[] args)
        {
            foreach (string input in args)
            {
                Console.WriteLine("== " + input);
                try
                {
                    // CreateContent takes either a bare family or a full part number; an
                    // unsupported or empty input throws, and the catch below reports it.
                    IBehaviour content = DBHelper.CreateContent(input);
                    var skeleton = (ContentSkeleton)content;
                    // Reflection finds every property whose type is exactly List<M_DeviceOption>,
                    // so the option lists print without naming each family's class; properties of
                    // any other type are skipped.
                    foreach (var list in content.GetType().GetProperties().Where(p => p.PropertyType == typeof(System.Collections.Generic.List<M_DeviceOption>)))
                    {
                        var options = (System.Collections.Generic.List<M_DeviceOption>)list.GetValue(content);
                        Console.WriteLine("{0}: {1}", list.Name, string.Join(", ", options.Select(o => o.Key + "=" + o.Value)));
                    }
                    // FixedFrequency can be null, and string.Join would throw on null, so an empty
                    // list is passed instead.
                    Console.WriteLine("FixedFrequency: " + string.Join(", ", content.FixedFrequency ?? new System.Collections.Generic.List<string>()));
                    Console.WriteLine("ContentErrors: " + string.Join("; ", content.ContentErrors.Select(e => e.Message)));
                    Console.WriteLine("Frequency: {0}  PartnumberPreview: {1}  LastError: {2}", content.Frequency, content.PartnumberPreview, content.LastError);
                    // Generation and the programming strings are printed only when ValidateContent
                    // passes; otherwise LastError gives the reason.
                    if (content.ValidateContent())
                    {
                        Console.WriteLine("Generate: " + content.Generate());
                        Console.WriteLine("FpPartnumber: " + content.FpPartnumber);
                        Console.WriteLine("Program: " + content.GetProgramParameters());
                        Console.WriteLine("Verify: " + content.GetVerifyParameters());
                        Console.WriteLine("CheckOrientation: " + content.GetCheckOrientationParameters());
                        Console.WriteLine("JEDEC: " + content.GetJEDECContent().Replace("\n", " "));
                    }
                    else
                    {
                        Console.WriteLine("Not valid: " + content.LastError);
                    }
                }
                catch (Exception error)
                {
                    // Any exception, whether from opening, the cast or generating, is printed as
                    // its message only.
                    Console.WriteLine("Error: " + error.Message);
                }
            }
        }
    }
}
