// Stand-in for UnityEngine.Networking: statistics open nothing outside, so a request sends nothing
// and completes on the next frame.
using System;

namespace UnityEngine.Networking
{
    public class UploadHandler { }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { } }
    public class DownloadHandler { }
    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public UnityWebRequest(string url, string method) { }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool useHttpContinue { get; set; }
        public int timeout { get; set; }
        public void SetRequestHeader(string name, string value) { }
        /// <summary>
        /// Ignores the url, method, headers and upload data; Unity's SendWebRequest starts a real
        /// HTTP transfer with them.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { isDone = false };
            Engine.Delay(0, () => op.Complete());
            return op;
        }
        public void Dispose() { }
    }
}
