// Stand-in for the platform SDK's GameParam: a number or a dictionary handed to a call.
using System.Collections.Generic;
using System.Text.Json;

namespace game
{
    public class GameParam
    {
        object mValue;

        public GameParam(int value)
        {
            mValue = value;
        }

        public GameParam(Dictionary<string, string> value)
        {
            mValue = value;
        }

        public override string ToString()
        {
            return JsonSerializer.Serialize(mValue);
        }
    }
}
