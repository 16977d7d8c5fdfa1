// Stands in for Prime31.Utils: logObject writes an object (a list item by item) to the log.
using System.Collections;

namespace Prime31
{
    public static class Utils
    {
        public static void logObject(object obj)
        {
            if (obj is IEnumerable seq && !(obj is string))
            {
                int n = 0;
                foreach (var item in seq) { UnityEngine.Debug.Log("[" + n + "] " + item); n++; }
                if (n == 0) UnityEngine.Debug.Log("[]");
            }
            else UnityEngine.Debug.Log(obj == null ? "null" : obj.ToString());
        }
    }
}
