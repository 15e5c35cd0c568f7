// Stand-in for UnityEngine.WWW: reads local files only ("file://" URLs and plain paths), at once.
// Unity does not run here.
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>A finished download of a local file: its UTF-8 text, unchanged, or an error.</summary>
    public class WWW
    {
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            try
            {
                text = new UTF8Encoding(false).GetString(File.ReadAllBytes(path));
            }
            catch (IOException e)
            {
                text = "";
                error = e.Message;
            }
        }
    }
}
