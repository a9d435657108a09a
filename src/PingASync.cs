using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Scope_Library
{
    public class PingASync
    {
        /// <summary>
        /// Posts the form and returns the reply's body; any failure, an error status included,
        /// is logged and returns "", so that no caller takes it for an answer.
        /// </summary>
        public string CanPostforResponse(string url, Dictionary<string, string> formData)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    client.DefaultRequestHeaders.UserAgent.ParseAdd(GlobalClass.WebUserAgent);
                    HttpResponseMessage response = client.PostAsync(url, new FormUrlEncodedContent(formData)).Result;
                    response.EnsureSuccessStatusCode();
                    return response.Content.ReadAsStringAsync().Result;
                }
            }
            catch (Exception ex)
            {
                ex.Log();
                return "";
            }
        }
    }
}
