/*
 * Contract for device info, name and language, the market URL, the connection limit, opening a
 * browser and checking internet access.
 */
using Fenrolix.Models;

namespace Fenrolix.Interfaces
{
    public interface IDeviceHelper
    {
        DeviceInfo GetDeviceInfo();
        string DeviceName();
        string DeviceLanguage();
        string AppUrlForMarket();
        int GetConnectionLimit();
        void SetConnectionLimit(int connectionLimit);
        void OpenBrowser(string url);
        bool IsInternetConnection();
    }
}
