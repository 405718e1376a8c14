/*
 * Three transmitter kinds, chosen through the Type setting of transmitter setup.
 */
namespace Ralronix.MetrologyData.SetupData
{
    public enum TransmitterType
    {
        Odyssey,
        Phoenix,
        BlackSun
    }
}
