using System.IO;
using System.Net;
using System.Text;

namespace Common
{
    public class HttpUtils
    {
        /// <summary>The name of the text encoding that answers are read with.</summary>
        public string MyEncoding { get; set; }

        /// <summary>GETs the address and returns the body decoded with MyEncoding.</summary>
        public string RequestUrl(string url)
        {
            WebRequest request = WebRequest.Create(url);
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(MyEncoding)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
