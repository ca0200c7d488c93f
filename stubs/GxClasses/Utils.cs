// Stand-in for the runtime's utilities, collections and SDT base class: only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using GeneXus.Application;

namespace GeneXus.Utils
{
	public static class StringUtil
	{
		/// <summary>Ordinal comparison that ignores trailing blanks.</summary>
		public static int StrCmp( string left, string right )
		{
			return Math.Sign(string.CompareOrdinal(RTrim(left), RTrim(right)));
		}

		public static string Trim( string value ) => (value ?? "").Trim(' ');
		public static string RTrim( string value ) => (value ?? "").TrimEnd(' ');
		public static string Lower( string value ) => (value ?? "").ToLowerInvariant();
		public static int Len( string value ) => (value ?? "").Length;
		public static string BoolToStr( bool value ) => value ? "true" : "false";

		/// <summary>Replaces %1 to %9 with the values that follow the format.</summary>
		public static string Format( string format, string p1, string p2, string p3, string p4, string p5, string p6, string p7, string p8, string p9 )
		{
			string[] values = { p1, p2, p3, p4, p5, p6, p7, p8, p9 };
			return Regex.Replace(format ?? "", "%([1-9])", m => values[m.Groups[1].Value[0] - '1'] ?? "");
		}

		/// <summary>The number with that many decimals, right-aligned to the length.</summary>
		public static string Str( decimal value, int length, int decimals )
		{
			return value.ToString("F" + decimals, CultureInfo.InvariantCulture).PadLeft(length);
		}
	}

	public static class GxRegex
	{
		public static GxSimpleCollection<string> Split( string value, string pattern )
		{
			GxSimpleCollection<string> parts = new GxSimpleCollection<string>();
			parts.AddRange(Regex.Split(value ?? "", pattern));
			return parts;
		}
	}

	interface IGxJsonCollection
	{
		JsonArray ToJson( );
		void FromJson( JsonNode node );
	}

	/// <summary>A collection whose Item is 1-based, read and written as a JSON array.</summary>
	public class GxSimpleCollection<T> : List<T>, IGxJsonCollection
	{
		public T Item( int index ) => this[index - 1];
		public string GetString( int index ) => Convert.ToString(this[index - 1], CultureInfo.InvariantCulture);
		public string ToJSonString( bool includeState ) => ((IGxJsonCollection)this).ToJson().ToJsonString(GxUserType.Options);

		JsonArray IGxJsonCollection.ToJson( )
		{
			JsonArray array = new JsonArray();
			ForEach(item => array.Add(GxUserType.ToNode(item)));
			return array;
		}

		void IGxJsonCollection.FromJson( JsonNode node )
		{
			Clear();
			foreach ( JsonNode item in node.AsArray() )
				Add(ItemFromJson(item));
		}

		protected virtual T ItemFromJson( JsonNode node ) => node.Deserialize<T>();
	}

	public class GXBaseCollection<T> : GxSimpleCollection<T> where T : GxUserType
	{
		/// <summary>
		/// Both names are ignored in this stub. The GeneXus runtime keeps them as the element name
		/// and XML namespace used when the items are serialized.
		/// </summary>
		public GXBaseCollection( IGxContext context, string type, string nameSpace )
		{
		}

		/// <summary>Appends the item; index 0 means the end.</summary>
		public void Add( T item, int index ) => Add(item);

		protected override T ItemFromJson( JsonNode node )
		{
			T item = (T)Activator.CreateInstance(typeof(T), new object[] { null });
			item.FromJson(node);
			return item;
		}
	}

	/// <summary>
	/// Base of every SDT. Each property gxTpr_Name is the JSON member "name"; nested SDTs are objects
	/// and collections arrays.
	/// </summary>
	public abstract class GxUserType
	{
		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		/// <summary>
		/// Both flags are ignored here, and every gxTpr_ property is written. The GeneXus runtime
		/// uses includeNonInitialized to decide whether members that were never set are written.
		/// </summary>
		public string ToJSonString( bool includeState, bool includeNonInitialized ) => ToJson().ToJsonString(Options);

		/// <summary>Reads the JSON into this SDT; false, with the SDT unchanged or partly read, on bad JSON.</summary>
		public bool FromJSonString( string json, object messages )
		{
			try
			{
				FromJson(JsonNode.Parse(json));
				return true;
			}
			catch ( Exception )
			{
				return false;
			}
		}

		IEnumerable<PropertyInfo> Properties( ) => Array.FindAll(GetType().GetProperties(), p => p.Name.StartsWith("gxTpr_"));

		internal JsonObject ToJson( )
		{
			JsonObject json = new JsonObject();
			foreach ( PropertyInfo property in Properties() )
				json[property.Name.Substring(6).ToLowerInvariant()] = ToNode(property.GetValue(this));
			return json;
		}

		internal void FromJson( JsonNode node )
		{
			foreach ( KeyValuePair<string, JsonNode> member in node.AsObject() )
			{
				PropertyInfo property = GetType().GetProperty("gxTpr_" + member.Key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
				if ( property != null && member.Value != null )
					property.SetValue(this, FromNode(member.Value, property.PropertyType, property.GetValue(this)));
			}
		}

		internal static JsonNode ToNode( object value )
		{
			if ( value is GxUserType sdt )
				return sdt.ToJson();
			if ( value is IGxJsonCollection collection )
				return collection.ToJson();
			return JsonSerializer.SerializeToNode(value);
		}

		static object FromNode( JsonNode node, Type type, object current )
		{
			if ( current is GxUserType sdt )
				sdt.FromJson(node);
			else if ( current is IGxJsonCollection collection )
				collection.FromJson(node);
			else if ( type == typeof(string) )
				return node is JsonValue text && text.TryGetValue(out string value) ? value : node.ToJsonString();
			else
				return node.Deserialize(type);
			return current;
		}
	}

	public static class GXUtil
	{
		public static void SaveToEventLog( string source, Exception e )
		{
			Console.Error.WriteLine(source + ": " + e);
		}
	}

	public static class DateTimeUtil
	{
		public static DateTime Now( IGxContext context ) => DateTime.Now;
		public static DateTime TAdd( DateTime date, long seconds ) => date.AddSeconds(seconds);
	}

	public static class NumberUtil
	{
		public static decimal Trunc( decimal value, int decimals )
		{
			decimal scale = (decimal)Math.Pow(10, decimals);
			return Math.Truncate(value * scale) / scale;
		}
	}
}
