// Stand-in for Microsoft's DPInst driver installer, a Windows host program that is not rebuilt here:
// it installs nothing and prints what it was asked to do, so that ExecuteDPInst can run off Windows.
using System;
using System.IO;
using System.Reflection;

namespace DPInst
{
    class Program
    {
        static void Main(string[] args)
        {
            string location = Assembly.GetEntryAssembly().Location;
            Console.WriteLine("DPInst stand-in {0}: install the drivers in {1} with arguments [{2}]",
                Path.GetFileName(location), Path.GetDirectoryName(location), string.Join(" ", args));
        }
    }
}
