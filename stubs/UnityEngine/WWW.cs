/*
 * Stand-in for the Unity engine: WWW, the web request a coroutine yields on. With post data it
 * sends an HTTP POST of those bytes (as a form body); the reply is there on the frame after the
 * send, so that runs do not depend on the network's timing.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task<string> request;
        private string reply;
        private string failure;

        public WWW(string url, byte[] postData)
        {
            ByteArrayContent content = new ByteArrayContent(postData);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            request = Send(url, content);
        }

        private static async Task<string> Send(string url, HttpContent content)
        {
            using (HttpResponseMessage response = await client.PostAsync(url, content))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();
            }
        }

        public bool isDone
        {
            get
            {
                if (reply == null && failure == null)
                {
                    try
                    {
                        reply = request.GetAwaiter().GetResult();
                    }
                    catch (Exception e)
                    {
                        failure = e.Message;
                    }
                }
                return true;
            }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public string text
        {
            get { return isDone && reply != null ? reply : ""; }
        }

        public string error
        {
            get { return isDone ? failure : null; }
        }
    }
}
