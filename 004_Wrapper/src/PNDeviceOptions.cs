/*
 * Declares a struct with no fields whose sequential layout is fixed at 376 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 376)]
public struct PNDeviceOptions
{
}
