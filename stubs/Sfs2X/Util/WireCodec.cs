// Stand-in (small working replacement) for the SmartFox client API: the line format shared with the server stand-in.
using System.Text.Json.Nodes;
using Sfs2X.Entities.Data;

namespace Sfs2X.Util
{
    /// <summary>
    /// One JSON object a line. An SFSObject travels as {key: [type, value]}, type one of int, long,
    /// bool, text, utf, array (value: a list of objects), so every getter reads back its own type.
    /// </summary>
    public static class WireCodec
    {
        public static JsonObject Encode(ISFSObject obj)
        {
            JsonObject json = new JsonObject();
            foreach (var pair in ((SFSObject)obj).data)
            {
                JsonNode value;
                switch (pair.Value.Type)
                {
                    case "int": value = (int)pair.Value.Value; break;
                    case "long": value = (long)pair.Value.Value; break;
                    case "bool": value = (bool)pair.Value.Value; break;
                    case "array":
                        JsonArray items = new JsonArray();
                        foreach (ISFSObject item in (ISFSArray)pair.Value.Value)
                            items.Add(Encode(item));
                        value = items;
                        break;
                    default: value = (string)pair.Value.Value; break;
                }
                json[pair.Key] = new JsonArray(pair.Value.Type, value);
            }
            return json;
        }

        public static SFSObject Decode(JsonObject json)
        {
            SFSObject obj = new SFSObject();
            foreach (var pair in json)
            {
                JsonNode value = pair.Value[1];
                switch ((string)pair.Value[0])
                {
                    case "int": obj.PutInt(pair.Key, (int)value); break;
                    case "long": obj.PutLong(pair.Key, (long)value); break;
                    case "bool": obj.PutBool(pair.Key, (bool)value); break;
                    case "text": obj.PutText(pair.Key, (string)value); break;
                    case "utf": obj.PutUtfString(pair.Key, (string)value); break;
                    case "array":
                        SFSArray items = new SFSArray();
                        foreach (JsonNode item in value.AsArray())
                            items.AddSFSObject(Decode(item.AsObject()));
                        obj.PutSFSArray(pair.Key, items);
                        break;
                }
            }
            return obj;
        }
    }
}
