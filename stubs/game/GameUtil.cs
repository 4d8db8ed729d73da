// Stand-in for the platform SDK's GameUtil: reads an answer's JSON into a dictionary.
using System.Collections.Generic;
using System.Text.Json;

namespace game
{
    public static class GameUtil
    {
        public static Dictionary<string, string> stringToDictionary(string str)
        {
            return JsonSerializer.Deserialize<Dictionary<string, string>>(str);
        }
    }
}
