using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using Fenrolix.Models;
using Fenrolix.Services;
using MvvmCross;
using SQLite;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fenrolix.Tests;

/// <summary>
/// Test doubles of the platform services the Android part gives, and a fresh app state per test:
/// an empty data folder (settings) and an empty database.
/// </summary>
public static class TestPlatform
{
    public static TestUserInteraction UserInteraction { get; } = new TestUserInteraction();

    public static void Reset()
    {
        var folder = Path.Combine(Path.GetTempPath(), "fenrolix-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("HOME", folder);
        DeveloperOptions.PRODUCTION = true;
        DeveloperOptions.DEVELOPER_MODE = false;
        UserInteraction.Messages.Clear();
        var sqLite = new TestSqLite(Path.Combine(folder, "fenrolix.db3"));
        Mvx.RegisterSingleton<ISqLite>(sqLite);
        Mvx.RegisterSingleton<IPlatformDetails>(new TestPlatformDetails());
        Mvx.RegisterSingleton<IDeviceHelper>(new TestDeviceHelper());
        Mvx.RegisterSingleton<IUserInteraction>(UserInteraction);
        Db.SetConnection(sqLite.GetAsyncConnection());
    }
}

public class TestSqLite(string path) : ISqLite
{
    public SQLiteConnection GetConnection() => new SQLiteConnection(path);

    public SQLiteAsyncConnection GetAsyncConnection() => new SQLiteAsyncConnection(path);
}

public class TestPlatformDetails : IPlatformDetails
{
    public Os Os => Os.Droid;
    public string QuasaVikOs() => "android";
    public string PlatformTypeForScript() => "Android";
    public string DeviceTypeForScript() => "Phone";
    public bool IsIPad() => false;
    public string AppVersion() => "1.0";
    public string AppBuild() => "1";
    public string AppName() => "Fenrolix";
    public string BuildType() => DeveloperOptions.PRODUCTION ? "Production" : "Debug";
    public bool IsProduction() => DeveloperOptions.PRODUCTION;
    public bool DontUseClassJs() => false;
}

public class TestDeviceHelper : IDeviceHelper
{
    public DeviceInfo GetDeviceInfo() => new DeviceInfo { SoftwareVersion = "Android", DeviceIdiom = "Phone", Browser = "Chrome", BrowserVersion = "120.0", WidthPixels = "1080", HeightPixels = "1920" };
    public string DeviceName() => "test";
    public string DeviceLanguage() => "en";
    public string AppUrlForMarket() => "market://details?id=com.fenrolix.app";
    public int GetConnectionLimit() => 10;
    public void SetConnectionLimit(int connectionLimit) { }
    public void OpenBrowser(string url) { }
    public bool IsInternetConnection() => true;
}

public class TestUserInteraction : IUserInteraction
{
    public List<string> Messages { get; } = new List<string>();
    public void Alert(string message) => Messages.Add(message);
    public void AlertNotCancelable(string message) => Messages.Add(message);
    public void Alert(string message, Action done, string title, string okButton) => Messages.Add(message);
    public Task<bool> DisplayNativeAlert(string title, string message, string buttonOk, string buttonCancel)
    {
        Messages.Add(message);
        return Task.FromResult(true);
    }
    public void LogDebug(string tag, string message) { }
}
