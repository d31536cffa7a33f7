// Stand-in for the Unity engine: WWW and WWWForm. There is no network: a request finishes at once with an error.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public Dictionary<string, string> headers { get { return new Dictionary<string, string>(); } }
        public byte[] data { get { return new byte[0]; } }
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url) { this.url = url; }
        public WWW(string url, WWWForm form) { this.url = url; }
        public WWW(string url, byte[] postData) { this.url = url; }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) { this.url = url; }

        public string url { get; private set; }
        public string text { get { return ""; } }
        public byte[] bytes { get { return new byte[0]; } }
        public string error { get { return "no network"; } }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public Texture2D texture { get { return new Texture2D(2, 2); } }
        public override bool keepWaiting { get { return false; } }
        public void Dispose() { }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
    }
}
