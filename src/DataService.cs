using System;
using Newtonsoft.Json;
using System.Net.Http;
using Newtonsoft.Json.Linq;

using System.Threading.Tasks;
using Syncfusion.SfSchedule.XForms;

namespace torderex.edu.lb
{
    public class DataService
    {
        /// <summary>
        /// Sends a GET to queryString, which must be an absolute URI, and parses the body as JSON.
        /// Only an object or array can be returned. A bare value at the top level makes the cast
        /// throw, while a body of "null" returns null.
        /// </summary>
        public static async Task<JContainer> GetDataFromService(string queryString)
        {
            // A new HttpClient is created on every call, and it and its response are disposed
            // when the call ends.
            using var client = new HttpClient();
            using var response = await client.GetAsync(queryString);
            JContainer data = null;

            if (response != null)
            {
                // The status code is not checked, so an error response body is parsed the same way
                // as a success. .Result blocks until the body is read, even inside this async
                // method.
                data = (JContainer)JsonConvert.DeserializeObject(response.Content.ReadAsStringAsync().Result);
            }

            return data;
        }
    }
}
