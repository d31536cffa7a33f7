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
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url, WWWForm form) { }

        public string text { get { return ""; } }
        public string error { get { return "no network"; } }
        public override bool keepWaiting { get { return false; } }
        public void Dispose() { }
    }
}
