// Stands in for UnityEngine.Networking.UnityWebRequest, handing on to System.Net.Http.HttpClient.
// SendWebRequest makes the request at once (so a host that runs frames faster than real time
// still sees it done); the coroutine that yields the operation resumes on the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation()
        {
            done = true;
            progressValue = 1f;
        }
    }

    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient();

        readonly HttpRequestMessage message;

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        UnityWebRequest(HttpRequestMessage message)
        {
            this.message = message;
        }

        /// <summary>A POST of the fields, URL-form encoded.</summary>
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            return new UnityWebRequest(new HttpRequestMessage(HttpMethod.Post, uri) { Content = new FormUrlEncodedContent(formFields) });
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                using (HttpResponseMessage response = client.Send(message))
                using (var reader = new StreamReader(response.Content.ReadAsStream()))
                {
                    downloadHandler.text = reader.ReadToEnd();
                    if (!response.IsSuccessStatusCode)
                    {
                        isHttpError = true;
                        error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation();
        }
    }
}
