// Stand-in for UnityEngine.Networking: statistics open nothing outside, so a request sends nothing
// and completes on the next frame with a connection error.
using System;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable { public void Dispose() { } }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { } }
    public class DownloadHandler : IDisposable { public string text => ""; public void Dispose() { } }
    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool useHttpContinue { get; set; }
        public int timeout { get; set; }
        public string error { get; private set; }
        public void SetRequestHeader(string name, string value) { }
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { isDone = false };
            Engine.Delay(0, () => { error = "Cannot connect to destination host"; op.Complete(); });
            return op;
        }
        public void Dispose() { }
    }
}
