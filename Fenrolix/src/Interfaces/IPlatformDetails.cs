/*
 * Contract reporting the platform as an Os value, plus script-facing platform and device types,
 * app name, version, build and production flags.
 */
using Fenrolix.Enums;

namespace Fenrolix.Interfaces
{
    public interface IPlatformDetails
    {
        Os Os { get; }

        string QuasaVikOs();
        string PlatformTypeForScript();
        string DeviceTypeForScript();
        bool IsIPad();
        string AppVersion();
        string AppBuild();
        string AppName();
        string BuildType();
        bool IsProduction();
        bool DontUseClassJs();
    }
}
