// Stand-in for the System.Json package (JsonValue/JsonObject/JsonArray of Xamarin/Mono's System.Json),
// written over System.Text.Json.Nodes. It holds only what Melvato.Core.Common.Helpers calls: Load(TextReader/Stream),
// object initializers with Add(string, JsonValue), ContainsKey, the string indexer, the implicit
// string conversion, the explicit (string)/(bool)/(int) conversions and ToString() as compact JSON.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Nodes = System.Text.Json.Nodes;

namespace System.Json
{
	/// <summary>
	/// A JSON value: an object, an array or a primitive (string, number, bool).
	/// </summary>
	public abstract class JsonValue
	{
		/// <summary>
		/// The System.Text.Json node that holds this value.
		/// </summary>
		internal abstract Nodes.JsonNode Node { get; }

		/// <summary>
		/// Reads one JSON document from the reader.
		/// </summary>
		public static JsonValue Load(TextReader textReader)
		{
			if (textReader == null)
				throw new ArgumentNullException(nameof(textReader));
			return FromNode(Nodes.JsonNode.Parse(textReader.ReadToEnd()));
		}

		/// <summary>
		/// Reads one JSON document (UTF-8) from the stream.
		/// </summary>
		public static JsonValue Load(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException(nameof(stream));
			return FromNode(Nodes.JsonNode.Parse(stream));
		}

		internal static JsonValue FromNode(Nodes.JsonNode node)
		{
			switch (node)
			{
				case null:
					return null;
				case Nodes.JsonObject o:
					return new JsonObject(o);
				case Nodes.JsonArray a:
					return new JsonArray(a);
				default:
					return new JsonPrimitive((Nodes.JsonValue)node);
			}
		}

		/// <summary>
		/// Only a JsonObject has keys.
		/// </summary>
		public virtual bool ContainsKey(string key)
		{
			throw new InvalidOperationException("The JSON value is not an object");
		}

		public virtual JsonValue this[string key]
		{
			get { throw new InvalidOperationException("The JSON value is not an object"); }
			set { throw new InvalidOperationException("The JSON value is not an object"); }
		}

		public static implicit operator JsonValue(string value)
		{
			return value == null ? null : new JsonPrimitive(Nodes.JsonValue.Create(value));
		}

		public static explicit operator string(JsonValue value)
		{
			if (value == null)
				return null;
			var node = value.Node as Nodes.JsonValue;
			if (node == null)
				throw new InvalidCastException("The JSON value is not a primitive");
			return node.TryGetValue(out string s) ? s : node.ToJsonString();
		}

		public static explicit operator bool(JsonValue value)
		{
			var node = Primitive(value);
			if (node.TryGetValue(out bool b))
				return b;
			return bool.Parse(node.GetValue<string>());
		}

		public static explicit operator int(JsonValue value)
		{
			var node = Primitive(value);
			if (node.TryGetValue(out int i))
				return i;
			return int.Parse(node.GetValue<string>(), Globalization.CultureInfo.InvariantCulture);
		}

		private static Nodes.JsonValue Primitive(JsonValue value)
		{
			if (value == null)
				throw new ArgumentNullException(nameof(value));
			var node = value.Node as Nodes.JsonValue;
			if (node == null)
				throw new InvalidCastException("The JSON value is not a primitive");
			return node;
		}

		/// <summary>
		/// The value as compact JSON text.
		/// </summary>
		public override string ToString()
		{
			return Node.ToJsonString();
		}
	}

	/// <summary>
	/// A JSON string, number or bool.
	/// </summary>
	public class JsonPrimitive : JsonValue
	{
		private readonly Nodes.JsonValue _node;
		internal override Nodes.JsonNode Node { get { return _node; } }

		internal JsonPrimitive(Nodes.JsonValue node)
		{
			_node = node;
		}
	}

	/// <summary>
	/// A JSON object: string keys with values.
	/// </summary>
	public class JsonObject : JsonValue, IEnumerable<KeyValuePair<string, JsonValue>>
	{
		private readonly Nodes.JsonObject _node;
		internal override Nodes.JsonNode Node { get { return _node; } }

		public JsonObject()
		{
			_node = new Nodes.JsonObject();
		}

		internal JsonObject(Nodes.JsonObject node)
		{
			_node = node;
		}

		public void Add(string key, JsonValue value)
		{
			_node.Add(key, Detached(value));
		}

		public override bool ContainsKey(string key)
		{
			return _node.ContainsKey(key);
		}

		public override JsonValue this[string key]
		{
			get
			{
				if (!_node.TryGetPropertyValue(key, out Nodes.JsonNode child))
					throw new KeyNotFoundException(key);
				return FromNode(child);
			}
			set { _node[key] = Detached(value); }
		}

		/// <summary>
		/// A node can have one parent only: a value that already sits in another document is copied.
		/// </summary>
		private static Nodes.JsonNode Detached(JsonValue value)
		{
			if (value == null)
				return null;
			return value.Node.Parent == null ? value.Node : value.Node.DeepClone();
		}

		public IEnumerator<KeyValuePair<string, JsonValue>> GetEnumerator()
		{
			foreach (var kv in _node)
				yield return new KeyValuePair<string, JsonValue>(kv.Key, FromNode(kv.Value));
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// A JSON array, as Load returns it for an array in the text.
	/// </summary>
	public class JsonArray : JsonValue
	{
		private readonly Nodes.JsonArray _node;
		internal override Nodes.JsonNode Node { get { return _node; } }

		internal JsonArray(Nodes.JsonArray node)
		{
			_node = node;
		}
	}
}
