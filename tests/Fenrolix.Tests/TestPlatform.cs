using System.Net;
using System.Net.Sockets;
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using Fenrolix.Models;
using Fenrolix.Server;
using Fenrolix.Services;
using Fenrolix.Services.DataStore;
using Fenrolix.Services.DataStore.StartSettingsStore;
using Fenrolix.ViewModels.Home;
using Fenrolix.Host;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using SQLite;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fenrolix.Tests;

/// <summary>
/// Test doubles of the platform services the Android part gives, the replacement server on a free
/// loopback port (once per run, its data copied so a test may edit it), and a fresh app state per
/// test: the core's services registered by App, an empty data folder (settings) and an empty
/// database.
/// </summary>
public static class TestPlatform
{
    private static readonly string ServerDataSource = Path.Combine(AppContext.BaseDirectory, "Data");

    public static string ServerData { get; } = Path.Combine(Path.GetTempPath(), "fenrolix-tests", "server-" + Guid.NewGuid().ToString("N"));

    public static ReplacementServer Server { get; } = StartServer();

    public static TestUserInteraction UserInteraction { get; } = new TestUserInteraction();

    public static TestPresenter Presenter { get; } = new TestPresenter();

    public static void Reset()
    {
        foreach (var file in Directory.GetFiles(ServerDataSource))
            File.Copy(file, Path.Combine(ServerData, Path.GetFileName(file)), true);
        var folder = Path.Combine(Path.GetTempPath(), "fenrolix-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("HOME", folder);
        DeveloperOptions.PRODUCTION = true;
        DeveloperOptions.DEVELOPER_MODE = false;
        // What dies with the app's process: a test is a new one.
        App.IdQuery = 0;
        App.TwoWindowMode = false;
        App.DoNotOpenWebView = false;
        App.SiteNamePersistant = null;
        ViewModels.Form.FormViewModel.SavedStates.Clear();
        CheckRateHelper.ShowRateDialog = null;
        CheckRateHelper.ShowEmailDialog = null;
        Droid.Helpers.WebViewStore.WebViews = null;
        ((List<Action>)typeof(Droid.Helpers.ActionQueue).GetField("Actions", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!.GetValue(null)!).Clear();
        UserInteraction.Messages.Clear();
        BaseStartSettingsStore.WasSearch.Clear();
        new App().Initialize();
        var sqLite = new TestSqLite(Path.Combine(folder, "fenrolix.db3"));
        Mvx.RegisterSingleton<ISqLite>(sqLite);
        Mvx.RegisterSingleton<IPlatformDetails>(new TestPlatformDetails());
        Mvx.RegisterSingleton<IDeviceHelper>(new TestDeviceHelper());
        Mvx.RegisterSingleton<IUserInteraction>(UserInteraction);
        Mvx.RegisterSingleton<IMvxViewPresenter>(Presenter);
        Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(new CallersThread());
        Db.SetConnection(sqLite.GetAsyncConnection());
        foreach (var store in BaseStartSettingsStore.All)
            store.IsPrepared = false;
    }

    /// <summary>
    /// The app on a fresh install, started as the device host starts it; gives its screen.
    /// </summary>
    public static string StartApp()
    {
        Reset();
        return Program.Start();
    }

    /// <summary>
    /// The screen once it shows the text (work the app does in the background), or after 10 s.
    /// </summary>
    public static string Until(string text, string command = "screen")
    {
        var screen = Program.Do(command);
        for (var i = 0; i < 40 && !screen.Contains(text); i++)
        {
            Thread.Sleep(250);
            screen = Program.Do("screen");
        }
        return screen;
    }

    /// <summary>
    /// What the server got on a call that it only stores, in order.
    /// </summary>
    public static List<Newtonsoft.Json.Linq.JToken> Received(string call) =>
        Server.Received.Where(r => (string)r["path"] == "api/" + call).Select(r => r["body"]).ToList();

    /// <summary>
    /// The call after the first <paramref name="before"/> of its kind (they are sent in the background).
    /// </summary>
    public static Newtonsoft.Json.Linq.JToken WaitFor(string call, int before)
    {
        for (var i = 0; i < 100 && Received(call).Count <= before; i++)
            Thread.Sleep(100);
        var received = Received(call);
        Assert.True(received.Count > before, "the server got no " + call);
        return received[before];
    }

    /// <summary>
    /// A fresh app state and a form made directly (a test's subclass may reach its protected
    /// steps), its database and settings ready.
    /// </summary>
    public static async Task<T> NewForm<T>(Func<BaseStartSettingsStore> store) where T : ViewModels.Form.FormViewModel, new()
    {
        Reset();
        await new MigrationDb().Run(Db.Connection);
        await store().CheckIfSettingsPrepare();
        var form = new T();
        form.InitFormParams();
        return form;
    }

    /// <summary>
    /// Opens a form from the home screen as the user does and gives the view model the presenter
    /// got, with its view shown.
    /// </summary>
    public static async Task<T> OpenForm<T>(FormMode formMode) where T : class, IMvxViewModel
    {
        var shown = Presenter.Next();
        var home = new HomeViewModel(Mvx.Resolve<MvvmCross.Navigation.IMvxNavigationService>()) { StopLoading = () => { } };
        home.OpenForm(formMode);
        var form = (T)await shown.WaitAsync(TimeSpan.FromSeconds(30));
        var viewModel = (ViewModels.Form.FormViewModel)(object)form;
        viewModel.InitFormParams();
        viewModel.ViewAppear();
        return form;
    }

    /// <summary>
    /// Changes the server's settings version of a form, as a newer backend would.
    /// </summary>
    public static void SetServerSettingsVersion(FormMode formMode, int version)
    {
        var path = Path.Combine(ServerData, "settings.json");
        var settings = Newtonsoft.Json.Linq.JArray.Parse(File.ReadAllText(path));
        settings.First(s => (int)s["id_plugin"] == (int)formMode)["settings_version"] = version;
        File.WriteAllText(path, settings.ToString());
    }

    private static ReplacementServer StartServer()
    {
        Directory.CreateDirectory(ServerData);
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var server = new ReplacementServer(port, ServerData);
        Environment.SetEnvironmentVariable("FENROLIX_API_HOST", server.Url);
        Environment.SetEnvironmentVariable("FENROLIX_GEO_HOST", server.Url);
        return server;
    }
}

public class CallersThread : IMvxMainThreadDispatcher
{
    public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
    {
        action();
        return true;
    }
}

public class TestPresenter : IMvxViewPresenter
{
    private TaskCompletionSource<IMvxViewModel> _next = new TaskCompletionSource<IMvxViewModel>();

    public List<IMvxViewModel> Shown { get; } = new List<IMvxViewModel>();

    public Task<IMvxViewModel> Next()
    {
        _next = new TaskCompletionSource<IMvxViewModel>();
        return _next.Task;
    }

    public Task<bool> Show(MvxViewModelRequest request)
    {
        Shown.Add(request.ViewModelInstance);
        _next.TrySetResult(request.ViewModelInstance);
        return Task.FromResult(true);
    }

    public Task<bool> Close(IMvxViewModel viewModel) => Task.FromResult(Shown.Remove(viewModel));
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
    public List<string> Opened { get; } = new List<string>();
    public DeviceInfo GetDeviceInfo() => new DeviceInfo { SoftwareVersion = "Android", DeviceIdiom = "Phone", Browser = "Chrome", BrowserVersion = "120.0", WidthPixels = "1080", HeightPixels = "1920" };
    public string DeviceName() => "test";
    public string DeviceLanguage() => "en";
    public string AppUrlForMarket() => "market://details?id=com.fenrolix.app";
    public int GetConnectionLimit() => 10;
    public void SetConnectionLimit(int connectionLimit) { }
    public void OpenBrowser(string url) => Opened.Add(url);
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
