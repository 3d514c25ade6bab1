/*
 * Declares a struct with no fields whose sequential layout is fixed at 112 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 112)]
public struct Restriction
{
}
