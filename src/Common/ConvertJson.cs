using System.Collections.Generic;
using Newtonsoft.Json;

namespace EvlaZo.Common
{
    public class ConvertJson
    {
        /// <summary>
        /// A JSON array to a list of T.
        /// </summary>
        public static List<T> DeserializeJsonToList<T>(string json)
        {
            return JsonConvert.DeserializeObject<List<T>>(json);
        }
    }
}
