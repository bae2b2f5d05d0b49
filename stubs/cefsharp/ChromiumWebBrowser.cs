// Stand-in for CefSharp.WinForms.ChromiumWebBrowser (the Chromium browser control of the
// CefSharp library, not served here). It is a plain WinForms control that renders nothing:
// Load sets Address and raises the address and load events in the order the real control does
// (address changed, loading, frame load start, frame load end, loaded), without fetching the
// page; the browser counts as initialised once its window handle exists, and then loads the
// address it was created with. Objects bound for JavaScript are kept; scripts are not run.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private bool isBrowserInitialized = false;
        private readonly Dictionary<string, object> jsObjects = new Dictionary<string, object>();
        private readonly StandInBrowser browser;

        public ChromiumWebBrowser(string address)
        {
            Address = address;
            browser = new StandInBrowser(this);
        }

        public string Address { get; private set; }

        public ILoadHandler LoadHandler { get; set; }

        public IKeyboardHandler KeyboardHandler { get; set; }

        public IContextMenuHandler MenuHandler { get; set; }

        public bool IsBrowserInitialized
        {
            get { return isBrowserInitialized; }
        }

        public event EventHandler<AddressChangedEventArgs> AddressChanged;

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!isBrowserInitialized)
            {
                isBrowserInitialized = true;
                if (!string.IsNullOrEmpty(Address))
                {
                    Load(Address);
                }
            }
        }

        public void Load(string url)
        {
            Address = url;
            if (AddressChanged != null)
            {
                AddressChanged(this, new AddressChangedEventArgs(url));
            }
            if (LoadHandler != null)
            {
                LoadHandler.OnLoadingStateChange(this, new LoadingStateChangedEventArgs());
                LoadHandler.OnFrameLoadStart(this, new FrameLoadStartEventArgs(url));
                LoadHandler.OnFrameLoadEnd(this, new FrameLoadEndEventArgs());
                LoadHandler.OnLoadingStateChange(this, new LoadingStateChangedEventArgs());
            }
        }

        public void RegisterJsObject(string name, object objectToBind, bool camelCaseJavascriptNames)
        {
            jsObjects[name] = objectToBind;
        }

        /// <summary>Runs nothing: the stand-in has no page.</summary>
        public void ExecuteScriptAsync(string methodName, params object[] args)
        {
        }

        public IBrowser GetBrowser()
        {
            return browser;
        }

        public void CloseDevTools()
        {
        }

        private class StandInBrowser : IBrowser
        {
            private readonly ChromiumWebBrowser owner;

            public StandInBrowser(ChromiumWebBrowser owner)
            {
                this.owner = owner;
            }

            public bool CanGoBack { get { return false; } }
            public bool CanGoForward { get { return false; } }
            public bool IsLoading { get { return false; } }
            public bool IsPopup { get { return false; } }
            public bool HasDocument { get { return owner.Address != null; } }

            public void ShowDevTools()
            {
            }

            public Task<double> GetZoomLevelAsync()
            {
                return Task.FromResult(0.0);
            }

            public void StopLoad()
            {
            }

            public void Reload(bool ignoreCache)
            {
                owner.Load(owner.Address);
            }
        }
    }
}
