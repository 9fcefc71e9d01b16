// Stand-in for the Boomlagoon JSON library: JSON values, objects and arrays with real parsing and
// writing, written from the game's calls (no package of it is served). Not the library's code.
// Parse gives null for empty text and throws FormatException for malformed text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Boomlagoon.JSON
{
    public enum JSONValueType
    {
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null
    }

    public class JSONValue
    {
        private string _str;
        private double _number;
        private JSONObject _obj;
        private JSONArray _array;
        private bool _boolean;

        internal JSONValue(JSONValueType type)
        {
            Type = type;
        }

        public JSONValue(string str)
        {
            Str = str;
        }

        public JSONValue(double number)
        {
            Number = number;
        }

        public JSONValue(JSONObject obj)
        {
            Obj = obj;
        }

        public JSONValue(JSONArray array)
        {
            Array = array;
        }

        public JSONValue(bool boolean)
        {
            Boolean = boolean;
        }

        public JSONValueType Type { get; private set; }

        public string Str
        {
            get { return _str; }
            set { Set(JSONValueType.String, () => _str = value, value == null); }
        }

        public double Number
        {
            get { return _number; }
            set { Set(JSONValueType.Number, () => _number = value, false); }
        }

        public JSONObject Obj
        {
            get { return _obj; }
            set { Set(JSONValueType.Object, () => _obj = value, value == null); }
        }

        public JSONArray Array
        {
            get { return _array; }
            set { Set(JSONValueType.Array, () => _array = value, value == null); }
        }

        public bool Boolean
        {
            get { return _boolean; }
            set { Set(JSONValueType.Boolean, () => _boolean = value, false); }
        }

        private void Set(JSONValueType type, Action assign, bool isNull)
        {
            _str = null;
            _obj = null;
            _array = null;
            assign();
            Type = isNull ? JSONValueType.Null : type;
        }

        public static implicit operator JSONValue(string str) => new JSONValue(str);
        public static implicit operator JSONValue(double number) => new JSONValue(number);
        public static implicit operator JSONValue(JSONObject obj) => new JSONValue(obj);
        public static implicit operator JSONValue(JSONArray array) => new JSONValue(array);
        public static implicit operator JSONValue(bool boolean) => new JSONValue(boolean);

        public override string ToString()
        {
            switch (Type)
            {
                case JSONValueType.String:
                    return Quote(_str);
                case JSONValueType.Number:
                    return _number.ToString("R", CultureInfo.InvariantCulture);
                case JSONValueType.Object:
                    return _obj.ToString();
                case JSONValueType.Array:
                    return _array.ToString();
                case JSONValueType.Boolean:
                    return _boolean ? "true" : "false";
                default:
                    return "null";
            }
        }

        internal static string Quote(string s)
        {
            var builder = new StringBuilder("\"");
            foreach (var c in s)
            {
                switch (c)
                {
                    case '"':
                        builder.Append("\\\"");
                        break;
                    case '\\':
                        builder.Append("\\\\");
                        break;
                    case '\n':
                        builder.Append("\\n");
                        break;
                    case '\r':
                        builder.Append("\\r");
                        break;
                    case '\t':
                        builder.Append("\\t");
                        break;
                    case '\b':
                        builder.Append("\\b");
                        break;
                    case '\f':
                        builder.Append("\\f");
                        break;
                    default:
                        if (c < ' ')
                        {
                            builder.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            builder.Append(c);
                        }
                        break;
                }
            }
            return builder.Append('"').ToString();
        }
    }

    public class JSONArray : IEnumerable<JSONValue>
    {
        private readonly List<JSONValue> _values = new List<JSONValue>();

        public int Length => _values.Count;

        public JSONValue this[int index]
        {
            get { return _values[index]; }
            set { _values[index] = value; }
        }

        public void Add(JSONValue value) => _values.Add(value);
        public void Remove(int index) => _values.RemoveAt(index);
        public void Clear() => _values.Clear();

        public IEnumerator<JSONValue> GetEnumerator() => _values.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => "[" + string.Join(",", _values.Select(v => v == null ? "null" : v.ToString())) + "]";

        public static JSONArray Parse(string text)
        {
            var value = Parser.ParseDocument(text);
            // Text that is malformed, or that parses to something other than an array, throws
            // FormatException here, whereas the library's Parse reports the fault and returns
            // null.
            return value == null ? null : value.Type == JSONValueType.Array ? value.Array : throw new FormatException("Not a JSON array");
        }
    }

    public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
    {
        private readonly List<KeyValuePair<string, JSONValue>> _values = new List<KeyValuePair<string, JSONValue>>();

        /// <summary>Null when the key is absent; setting adds or replaces.</summary>
        public JSONValue this[string key]
        {
            get { return GetValue(key); }
            set { Add(key, value); }
        }

        public bool ContainsKey(string key) => _values.Any(p => p.Key == key);

        public JSONValue GetValue(string key) => _values.FirstOrDefault(p => p.Key == key).Value;

        public string GetString(string key) => GetValue(key)?.Str;
        public double GetNumber(string key) => GetValue(key)?.Number ?? 0;
        public bool GetBoolean(string key) => GetValue(key)?.Boolean ?? false;
        public JSONObject GetObject(string key) => GetValue(key)?.Obj;
        public JSONArray GetArray(string key) => GetValue(key)?.Array;

        /// <summary>Adds the key, or replaces its value when it is already there.</summary>
        public void Add(string key, JSONValue value)
        {
            var index = _values.FindIndex(p => p.Key == key);
            var pair = new KeyValuePair<string, JSONValue>(key, value);
            if (index >= 0)
            {
                _values[index] = pair;
            }
            else
            {
                _values.Add(pair);
            }
        }

        public void Remove(string key) => _values.RemoveAll(p => p.Key == key);
        public void Clear() => _values.Clear();

        public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator() => _values.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() =>
            "{" + string.Join(",", _values.Select(p => JSONValue.Quote(p.Key) + ":" + (p.Value == null ? "null" : p.Value.ToString()))) + "}";

        public static JSONObject Parse(string text)
        {
            var value = Parser.ParseDocument(text);
            // The same applies to objects: the library's JSONObject.Parse returns null for text it
            // cannot parse, and does not throw.
            return value == null ? null : value.Type == JSONValueType.Object ? value.Obj : throw new FormatException("Not a JSON object");
        }
    }

    internal class Parser
    {
        private readonly string _text;
        private int _position;

        private Parser(string text)
        {
            _text = text;
        }

        internal static JSONValue ParseDocument(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            var parser = new Parser(text);
            var value = parser.ParseValue();
            parser.SkipWhitespace();
            if (parser._position != text.Length)
            {
                throw parser.Error("unexpected text after the value");
            }
            return value;
        }

        private FormatException Error(string what) => new FormatException("JSON: " + what + " at " + _position);

        private void SkipWhitespace()
        {
            while (_position < _text.Length && char.IsWhiteSpace(_text[_position]))
            {
                _position++;
            }
        }

        private char Peek()
        {
            SkipWhitespace();
            if (_position >= _text.Length)
            {
                throw Error("unexpected end");
            }
            return _text[_position];
        }

        private void Expect(char c)
        {
            if (Peek() != c)
            {
                throw Error("'" + c + "' expected");
            }
            _position++;
        }

        private JSONValue ParseValue()
        {
            var c = Peek();
            switch (c)
            {
                case '{':
                    return new JSONValue(ParseObject());
                case '[':
                    return new JSONValue(ParseArray());
                case '"':
                    return new JSONValue(ParseString());
            }
            if (c == '-' || char.IsDigit(c))
            {
                return new JSONValue(ParseNumber());
            }
            if (Literal("true"))
            {
                return new JSONValue(true);
            }
            if (Literal("false"))
            {
                return new JSONValue(false);
            }
            if (Literal("null"))
            {
                return new JSONValue(JSONValueType.Null);
            }
            throw Error("value expected");
        }

        private bool Literal(string word)
        {
            if (string.CompareOrdinal(_text, _position, word, 0, word.Length) != 0)
            {
                return false;
            }
            _position += word.Length;
            return true;
        }

        private JSONObject ParseObject()
        {
            var obj = new JSONObject();
            Expect('{');
            if (Peek() == '}')
            {
                _position++;
                return obj;
            }
            while (true)
            {
                if (Peek() != '"')
                {
                    throw Error("key expected");
                }
                var key = ParseString();
                Expect(':');
                obj.Add(key, ParseValue());
                if (Peek() == ',')
                {
                    _position++;
                    continue;
                }
                Expect('}');
                return obj;
            }
        }

        private JSONArray ParseArray()
        {
            var array = new JSONArray();
            Expect('[');
            if (Peek() == ']')
            {
                _position++;
                return array;
            }
            while (true)
            {
                array.Add(ParseValue());
                if (Peek() == ',')
                {
                    _position++;
                    continue;
                }
                Expect(']');
                return array;
            }
        }

        private string ParseString()
        {
            Expect('"');
            var builder = new StringBuilder();
            while (true)
            {
                if (_position >= _text.Length)
                {
                    throw Error("unterminated string");
                }
                var c = _text[_position++];
                if (c == '"')
                {
                    return builder.ToString();
                }
                if (c != '\\')
                {
                    builder.Append(c);
                    continue;
                }
                if (_position >= _text.Length)
                {
                    throw Error("unterminated escape");
                }
                var e = _text[_position++];
                switch (e)
                {
                    case '"':
                    case '\\':
                    case '/':
                        builder.Append(e);
                        break;
                    case 'n':
                        builder.Append('\n');
                        break;
                    case 'r':
                        builder.Append('\r');
                        break;
                    case 't':
                        builder.Append('\t');
                        break;
                    case 'b':
                        builder.Append('\b');
                        break;
                    case 'f':
                        builder.Append('\f');
                        break;
                    case 'u':
                        if (_position + 4 > _text.Length || !int.TryParse(_text.Substring(_position, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var code))
                        {
                            throw Error("bad unicode escape");
                        }
                        builder.Append((char)code);
                        _position += 4;
                        break;
                    default:
                        throw Error("bad escape");
                }
            }
        }

        private double ParseNumber()
        {
            var start = _position;
            while (_position < _text.Length && "+-0123456789.eE".IndexOf(_text[_position]) >= 0)
            {
                _position++;
            }
            if (!double.TryParse(_text.Substring(start, _position - start), NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                throw Error("bad number");
            }
            return number;
        }
    }
}
