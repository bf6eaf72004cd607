/*
 * Dispatch event interface through which COM clients receive EingCom's progress text and
 * percentage values; its method names match the class's events.
 */
using System.Runtime.InteropServices;

namespace EingCom
{
    /// <summary>
    /// Comhoz szükséges esemény osztály
    /// </summary>
    [GuidAttribute("5c6b875c-141f-4fb7-8a2c-5287f4c5a34b"),
    ComVisible(true),
    InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IExporterComEvents
    {
        void ProgressMessage(string message);
        void ProgressPercent(int percent);
    }
}
