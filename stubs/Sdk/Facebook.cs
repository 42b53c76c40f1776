// Stand-in for the Facebook SDK (Facebook.Unity): what FbLoginShare calls. A sign-in stand-in:
// nobody is signed in, so an app request comes back cancelled.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result);

    public interface IAppRequestResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }

    public static class FB
    {
        class Result : IAppRequestResult
        {
            public bool Cancelled { get; set; }
            public string Error { get; set; }
        }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => false;
        public static void Init(InitDelegate onInitComplete) { IsInitialized = true; onInitComplete?.Invoke(); }

        public static void AppRequest(string message, IEnumerable<string> to, string title, FacebookDelegate<IAppRequestResult> callback) =>
            callback?.Invoke(new Result { Cancelled = !IsLoggedIn, Error = IsInitialized ? null : "FB is not initialized" });
    }
}
