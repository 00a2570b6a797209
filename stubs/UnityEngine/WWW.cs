// Stand-in for the Unity engine: WWW and WWWForm, real HTTP through HttpClient (proxy from GAME_WWW_PROXY;
// GAME_WWW_CA names a PEM certificate trusted beside the system's roots, as one installed on the device).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>Starts the request at once; a coroutine yielding it resumes once isDone.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static HttpClient client;
        static string clientSettings;
        static readonly object gate = new object();

        volatile bool done;
        byte[] data = new byte[0];
        string failure;
        Texture2D tex;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            HttpClient http = Client();
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = form == null
                        ? await http.GetAsync(url)
                        : await http.PostAsync(url, new FormUrlEncodedContent(form.fields)))
                    {
                        data = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e) { failure = e.Message; }
                finally { done = true; }
            });
        }

        /// <summary>One shared client, made again only when GAME_WWW_PROXY or GAME_WWW_CA changes (http_proxy is not used).</summary>
        static HttpClient Client()
        {
            string proxy = Environment.GetEnvironmentVariable("GAME_WWW_PROXY") ?? "";
            string ca = Environment.GetEnvironmentVariable("GAME_WWW_CA") ?? "";
            string settings = proxy + "|" + ca;
            lock (gate)
            {
                if (client == null || clientSettings != settings)
                {
                    var handler = new HttpClientHandler();
                    if (proxy.Length > 0) { handler.Proxy = new WebProxy(proxy); handler.UseProxy = true; }
                    else handler.UseProxy = false;
                    if (ca.Length > 0)
                    {
                        X509Certificate2 root = X509CertificateLoader.LoadCertificateFromFile(ca);
                        handler.ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) => Trusted(certificate, errors, root);
                    }
                    client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
                    clientSettings = settings;
                }
                return client;
            }
        }

        /// <summary>Valid for the host asked, and chained to the system's roots or to root.</summary>
        static bool Trusted(X509Certificate2 certificate, SslPolicyErrors errors, X509Certificate2 root)
        {
            if (errors != SslPolicyErrors.RemoteCertificateChainErrors) return errors == SslPolicyErrors.None;
            using (var chain = new X509Chain())
            {
                chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                chain.ChainPolicy.CustomTrustStore.Add(root);
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                return chain.Build(certificate);
            }
        }

        public string url { get; }
        public bool isDone { get { return done; } }
        public override bool keepWaiting { get { return !done; } }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done ? data : new byte[0]; } }
        public string text { get { return done ? System.Text.Encoding.UTF8.GetString(data) : ""; } }
        public Texture2D texture
        {
            get
            {
                if (tex == null && done) { tex = new Texture2D(2, 2); tex.LoadImage(data); }
                return tex;
            }
        }
        /// <summary>
        /// Does nothing in this stub: the request keeps running, whereas Unity's Dispose aborts a
        /// download still in progress.
        /// </summary>
        public void Dispose() { }
    }
}
