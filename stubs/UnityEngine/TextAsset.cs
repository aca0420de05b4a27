// Stand-in for Unity's UnityEngine.TextAsset: the bytes of a file under Resources/ or given by a host.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(ReadOnlySpan<byte> bytes)
        {
            data = bytes.ToArray();
        }

        public byte[] bytes { get { return (byte[])data.Clone(); } }

        public string text { get { return Encoding.UTF8.GetString(data); } }
    }
}
