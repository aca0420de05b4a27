// Stand-in for Unity's UnityEngine.WWWForm: the fields and files of a POST.
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        internal readonly List<(string field, byte[] contents, string fileName, string mimeType)> files = new List<(string, byte[], string, string)>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            files.Add((fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
        }
    }
}
