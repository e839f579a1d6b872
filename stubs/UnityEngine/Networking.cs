// Stand-in for UnityEngine.Networking.UnityWebRequest: GET only; file URLs are read from disk,
// others fetched with HttpClient. Written from src/'s calls; not Unity.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text;
    }

    public class UnityWebRequest : IDisposable
    {
        string url;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public AsyncOperation Send()
        {
            Uri uri = new Uri(url);
            downloadHandler.text = uri.IsFile ? File.ReadAllText(uri.LocalPath)
                : new HttpClient().GetStringAsync(uri).GetAwaiter().GetResult();
            return new AsyncOperation { progress = 1, isDone = true };
        }

        // The text is read whole in Send, so nothing is held open here.
        public void Dispose()
        {
        }
    }
}
