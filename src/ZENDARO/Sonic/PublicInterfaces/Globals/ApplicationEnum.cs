/*
 * Names the application kinds, with None as the last member.
 */
namespace Sonic.PublicInterfaces.Globals
{
    public enum ApplicationEnum
    {
        TransmissionReflection,
        Harmonic,
        IMD,
        FTGD,
        None
    }
}
