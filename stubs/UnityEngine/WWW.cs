// Stand-in for the Unity engine: WWW over HttpClient, using the proxy named by HTTP_PROXY when set.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        readonly Task task;

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(Fetch);
        }

        public string url { get; }
        public string text { get; private set; } = "";
        public bool isDone { get { return task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }

        async Task Fetch()
        {
            string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
            var handler = new HttpClientHandler();
            if (!string.IsNullOrEmpty(proxy)) handler.Proxy = new WebProxy(proxy);
            // A failed request leaves text empty and reports nothing, while Unity's WWW sets its
            // error string.
            try
            {
                using (var client = new HttpClient(handler))
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    text = await response.Content.ReadAsStringAsync();
                }
            }
            catch (HttpRequestException)
            {
            }
        }
    }
}
