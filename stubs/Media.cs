// Stand-in for Unity's web requests and video player (not Unity's code). A request is a real HTTP GET; there is no
// video decoder, so nothing is drawn: a playing clip runs on game time for the length its file gives, then stops.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data;
    }

    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient();
        string url;
        volatile bool done;
        public float downloadProgress;
        public bool isNetworkError, isHttpError;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public bool isDone => done;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        /// <summary>
        /// Send returns nothing in this stub, whereas Unity's Send returns an AsyncOperation. The
        /// download runs on a thread-pool task, and callers poll isDone.
        /// </summary>
        public void Send() => Task.Run(Download);
        public void Dispose() => downloadHandler = null;

        async Task Download()
        {
            try
            {
                using HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
                isHttpError = (int)response.StatusCode >= 400;
                long length = response.Content.Headers.ContentLength ?? 0;
                using Stream stream = await response.Content.ReadAsStreamAsync();
                MemoryStream data = new MemoryStream();
                byte[] buffer = new byte[65536];
                for (int n; (n = await stream.ReadAsync(buffer)) > 0;)
                {
                    data.Write(buffer, 0, n);
                    if (length > 0) downloadProgress = (float)data.Length / length;
                }
                downloadHandler.data = data.ToArray();
                downloadProgress = 1;
            }
            catch (Exception)
            {
                isNetworkError = true;
            }
            done = true;
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public string url;
        public double time, length;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (time == 0) length = Length(url);
            isPlaying = true;
        }

        public void Pause() => isPlaying = false;

        void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (time < length) return;
            isPlaying = false;
            time = 0;
            loopPointReached?.Invoke(this);
        }

        static double Length(string path)
        {
            try { using (TagLib.File file = TagLib.File.Create(path)) return file.Properties.Duration.TotalSeconds; }
            catch (Exception) { return 0; }
        }
    }
}
