// Stand-in for the CefSharp library (namespace CefSharp; the real one embeds Chromium, which is
// not served here). Only the part of its API that EvlaZo uses: the handler interfaces the app
// centre implements, the browser and frame interfaces, the enums and event arguments they pass,
// and the process-wide start (Cef.Initialize) and shutdown (Cef.Shutdown). Nothing is rendered.
using System;
using System.Threading.Tasks;

namespace CefSharp
{
    /// <summary>A browser control (ChromiumWebBrowser implements it).</summary>
    public interface IWebBrowser
    {
    }

    /// <summary>The browser behind a control.</summary>
    public interface IBrowser
    {
        bool CanGoBack { get; }
        bool CanGoForward { get; }
        bool IsLoading { get; }
        bool IsPopup { get; }
        bool HasDocument { get; }
        void ShowDevTools();
        Task<double> GetZoomLevelAsync();
        void StopLoad();
        void Reload(bool ignoreCache);
    }

    public interface IFrame
    {
        string Url { get; }
        void ViewSource();
        void ExecuteJavaScriptAsync(string code);
    }

    public interface IMenuModel
    {
        bool Clear();
        bool AddItem(CefMenuCommand commandId, string label);
    }

    public interface IContextMenuParams
    {
    }

    public interface IRunContextMenuCallback
    {
    }

    public interface IKeyboardHandler
    {
        bool OnKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey);
        bool OnPreKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut);
    }

    public interface ILoadHandler
    {
        void OnFrameLoadEnd(IWebBrowser browserControl, FrameLoadEndEventArgs frameLoadEndArgs);
        void OnFrameLoadStart(IWebBrowser browserControl, FrameLoadStartEventArgs frameLoadStartArgs);
        void OnLoadError(IWebBrowser browserControl, LoadErrorEventArgs loadErrorArgs);
        void OnLoadingStateChange(IWebBrowser browserControl, LoadingStateChangedEventArgs loadingStateChangedArgs);
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
        bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);
        void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame);
        bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }

    public enum KeyType
    {
        KeyUp
    }

    public enum CefEventFlags
    {
    }

    public enum CefMenuCommand
    {
    }

    /// <summary>Chromium's network error codes (the ones EvlaZo handles).</summary>
    public enum CefErrorCode
    {
        ConnectionRefused = -102,
        ConnectionAborted = -103,
        ConnectionFailed = -104,
        NameNotResolved = -105,
        InternetDisconnected = -106,
        AddressInvalid = -108,
        AddressUnreachable = -109
    }

    public class FrameLoadStartEventArgs : EventArgs
    {
        public FrameLoadStartEventArgs(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
    }

    /// <summary>Never raised by the stand-in, which loads no page.</summary>
    public class LoadErrorEventArgs : EventArgs
    {
        public CefErrorCode ErrorCode { get; private set; }
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
    }

    public class AddressChangedEventArgs : EventArgs
    {
        public AddressChangedEventArgs(string address)
        {
            Address = address;
        }

        public string Address { get; private set; }
    }

    public class CefSettings
    {
        public string CachePath { get; set; }
        public bool PersistSessionCookies { get; set; }
    }

    public static class CefSharpSettings
    {
        public static TimeSpan WcfTimeout { get; set; }
    }

    /// <summary>Process-wide start and stop: there is no engine to start or stop.</summary>
    public static class Cef
    {
        public static bool Initialize(CefSettings settings, bool shutdownOnProcessExit, bool performDependencyCheck)
        {
            return true;
        }

        public static void Shutdown()
        {
        }
    }
}
