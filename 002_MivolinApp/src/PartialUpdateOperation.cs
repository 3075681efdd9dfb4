#pragma warning disable


using Couchbase.Lite;
using Couchbase.Lite.Query;
using Couchbase.Lite.Sync;
using Neon.Diagnostics;
using Neon.Couchbase;
using Neon.Data;
using Neon.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Essentials;
using Neon.Common;
using System.Net.Http.Headers;
using Neon.Net;
using Neon.Tasks;
using System.Threading.Tasks;
using Neon.Xamarin.Maps;
using System.Net.Http;
using Mivolin;
using System.Text;

namespace Mivolin.App
{
	/// <summary>
	/// Build an operation for updating part of a document.
	/// </summary>
	public class PartialUpdateOperation : NotifyPropertyChanged, IRoundtripData
	{

		//---------------------------------------------------------------------
		// Static members

		static PartialUpdateOperation() { NeonHelper.PackageReferenceToNeonCommonIsRequired(); }

		// JSON serialization helpers:

		/// <summary>
		/// (Static) Creates a new instance by deserializing a JSON string.
		/// </summary>
		/// <param name="jsonText">Accepts the source text.</param>
		/// <returns>The new instance.</returns>
		[DebuggerStepThrough]
		public static PartialUpdateOperation CreateFrom(string jsonText)
		{
			// An empty string throws the same ArgumentNullException as null.
			if (string.IsNullOrEmpty(jsonText))
			{
				throw new ArgumentNullException(nameof(jsonText));
			}

			var instance = new PartialUpdateOperation(RoundtripDataHelper.Deserialize<JObject>(jsonText));
			instance.__Load(isDerived: false);
			return instance;
		}

		/// <summary>
		/// (Static) Creates a new instance from a JSON object hierarchy.
		/// </summary>
		/// <param name="jObject">The JSON object.</param>
		/// <returns>The new instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown if the <paramref name="jObject"/> is null.</exception>
		[DebuggerStepThrough]
		public static PartialUpdateOperation CreateFrom(JObject jObject)
		{
			if (jObject == null)
			{
				throw new ArgumentNullException(nameof(jObject));
			}

			var instance = new PartialUpdateOperation(jObject);
			instance.__Load(isDerived: false);

			return instance;
		}

		/// <summary>
		/// (Static) Creates a new instance type bound to a JSON stream.
		/// </summary>
		/// <param name="stream">The input stream.</param>
		/// <param name="encoding">Optionally specifies the text encoding (defaults to <see cref="Encoding.UTF8"/>).</param>
		/// <returns>The new <see cref="PartialUpdateOperation"/> type instance.</returns>
		[DebuggerStepThrough]
		public static PartialUpdateOperation CreateFrom(Stream stream, Encoding encoding = null)
		{
			encoding = encoding ?? Encoding.UTF8;

			if (stream == null)
			{
				throw new ArgumentNullException(nameof(stream));
			}

			PartialUpdateOperation instance;

			// leaveOpen keeps the caller's stream open. The given encoding is used as is, with no
			// switch to another encoding based on a byte order mark.
			using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
			{
				instance = CreateFrom(reader.ReadToEnd());
			}

			instance.__Load(isDerived: false);
			return instance;
		}

		/// <summary>
		/// (Static) Creates a new instance from a UTF-8 encoded serialized JSON string embedded into a byte array.
		/// </summary>
		/// <param name="bytes">The serialized JSON string also encoded as a UTF-8 byte array.</param>
		/// <returns>The new instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown if the <paramref name="bytes"/> is null.</exception>
		[DebuggerStepThrough]
		public static PartialUpdateOperation CreateFrom(byte[] bytes)
		{
			if (bytes == null)
			{
				throw new ArgumentNullException(nameof(bytes));
			}

			var instance = CreateFrom(Encoding.UTF8.GetString(bytes));
			instance.__Load(isDerived: false);

			return instance;
		}

		/// <summary>
		/// (Static) asynchronously Creates a new instance type bound to a JSON stream.
		/// </summary>
		/// <param name="stream">The input stream.</param>
		/// <param name="encoding">Optionally specifies the text encoding (defaults to <see cref="Encoding.UTF8"/>).</param>
		/// <returns>The new <see cref="PartialUpdateOperation"/> type instance.</returns>
		[DebuggerStepThrough]
		public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
		{
			// Continues off the caller's synchronization context, so the read and parse don't
			// resume on the UI thread.
			await SyncContext.ClearAsync;

			encoding = encoding ?? Encoding.UTF8;

			if (stream == null)
			{
				throw new ArgumentNullException(nameof(stream));
			}

			PartialUpdateOperation instance;

			using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
			{
				instance = CreateFrom(await reader.ReadToEndAsync());
			}

			instance.__Load(isDerived: false);
			// Returned as Task<object>, so callers must cast the result to PartialUpdateOperation.
			return instance;
		}

		/// <summary>
		/// (Static) Creates a new instance by deserializing the JSON returned by a <see cref="JsonResponse"/>.
		/// </summary>
		/// <param name="response">The instance response.</param>
		/// <returns>The restored instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown if the <paramref name="response"/> is null.</exception>
		[DebuggerStepThrough]
		public static PartialUpdateOperation CreateFrom(JsonResponse response)
		{
			if (response == null)
			{
				throw new ArgumentNullException(nameof(response));
			}

			// A null or empty JsonText ends in the ArgumentNullException thrown by
			// CreateFrom(string).
			return CreateFrom(response.JsonText);
		}

		/// <summary>
		/// Tests two instances of <see cref="PartialUpdateOperation"/> for equality.
		/// </summary>
		/// <param name="value1">The first value or <c>null</c>.</param>
		/// <param name="value2">The second value or <c>null</c>.</param>
		/// <returns>
		///		<c>true</c> when the values passed are equal or when both are <c>null</c>, <c>false</c> otherwise.  Note
		///		that <c>false</c> will always be returned when only one of the values is <c>null</c>.
		/// </returns>
		[DebuggerStepThrough]
		public static bool operator == (PartialUpdateOperation value1, PartialUpdateOperation value2)
		{
			// Casting to object compares references without calling this operator recursively.
			var isNull1 = (object)value1 == null;
			var isNull2 = (object)value2 == null;

			if (isNull1 == isNull2)
			{
				if (isNull1)
				{
					return true;
				}
				else
				{
					return value1.Equals(value2);
				}
			}

			return false;
		}

		/// <summary>
		/// Tests two instances of <see cref="PartialUpdateOperation"/> for inequality.
		/// </summary>
		/// <param name="value1">The first value or <c>null</c>.</param>
		/// <param name="value2">The second value or <c>null</c>.</param>
		/// <returns>
		///		<c>true</c> when the values passed are not equal or when only one of the 
		///		values is <c>null</c>, <c>false</c> otherwise.
		/// </returns>
		[DebuggerStepThrough]
		public static bool operator != (PartialUpdateOperation value1, PartialUpdateOperation value2)
		{
			return !(value1 == value2);
		}

		//---------------------------------------------------------------------
		// Instance members

		/// <summary>
        /// Default constructor.
        /// </summary>
		[DebuggerStepThrough]
		public PartialUpdateOperation()
			: base()
		{
			// Starts with an empty JObject so __Save and __Load always have a target.
			this.__O = new JObject();
		}

		/// <summary>
		/// Constructor specifying the disconnected raw JSON object hierarchy.
		/// </summary>
		/// <param name="jObject">The raw JSON object.</param>
		[DebuggerStepThrough]
		protected PartialUpdateOperation(JObject jObject)
			: base()
		{
			// The JObject is bound, not copied. Later __Save calls write into the caller's object,
			// and keys the model doesn't map stay in it and round-trip.
			this.__O = jObject;
		}

		/// <summary>
		/// The raw Newtonsoft JSON object bound to the derived model instance.
		/// </summary>
		[JsonIgnore]
		public JObject __O { get; set; }
		/// <summary>
		/// Identifies the operation to be performed on the document. <see cref="UpdateOperationType.Replace"/> is the default operation.
		/// </summary>
		[JsonProperty("op", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
		public UpdateOperationType Operation
		{
			get { return __Operation; }
			// A change notice fires only when the value actually differs, so loading an equal
			// value raises nothing.
			set { if (value != __Operation) { __Operation = value; RaisePropertyChanged(); } }
		}
		private UpdateOperationType __Operation;

		/// <summary>
		/// Identifies the JSON patch document path to be updated.
		/// </summary>
		[JsonProperty("path", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
		public string Path
		{
			get { return __Path; }
			set { if (value != __Path) { __Path = value; RaisePropertyChanged(); } }
		}
		private string __Path;

		/// <summary>
		/// Specifies the value to be used by the operation.
		/// </summary>
		[JsonProperty("value", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
		public string Value
		{
			get { return __Value; }
			set { if (value != __Value) { __Value = value; RaisePropertyChanged(); } }
		}
		private string __Value;

		/// <summary>
		/// Updates the model properties from the raw JSON object.
		/// </summary>
		/// <param name="source">Optionally specifies the new source JSON object.</param>
		/// <param name="isDerived">Optionally specifies that the model is a derived type.</param>
		[DebuggerStepThrough]
		public virtual void __Load(JObject source = null, bool isDerived = false)
		{
			if (source != null)
			{
				this.__O = source;
			}

			if (__O == null)
			{
				__O = new JObject();
			}

			JProperty jProperty;

			// An absent key leaves the property unchanged rather than resetting it, so reloading
			// from a different source can keep earlier values.
			jProperty = __O.Property("op");
			if (jProperty != null)
			{
				Operation = jProperty.Value.ToObject<UpdateOperationType>(RoundtripDataHelper.Serializer);
			}
			jProperty = __O.Property("path");
			if (jProperty != null)
			{
				Path = (string)jProperty.Value;
			}
			jProperty = __O.Property("value");
			if (jProperty != null)
			{
				Value = (string)jProperty.Value;
			}
		}

		/// <summary>
		/// Saves the model properties into the raw JSON object.
		/// </summary>
		/// <returns>The updated <see cref="JObject"/>.</returns>
		[DebuggerStepThrough]
		public virtual JObject __Save()
		{
			if (__O == null)
			{
				__O = new JObject();
			}

			// Replace is never written. The "op" key is dropped, so a reader of the JSON must
			// treat a missing "op" as Replace.
			if (Operation == UpdateOperationType.Replace)
			{
				if (__O.Property("op") != null)
				{
					__O.Remove("op");
				}
			}
			else
			{
				__O["op"] = RoundtripDataHelper.FromObject((UpdateOperationType)Operation, typeof(PartialUpdateOperation), "Operation");
			}

			// A null property removes its key instead of writing JSON null, so null and absent are
			// the same in the saved JSON and in Equals.
			if (Path == null)
			{
				if (__O.Property("path") != null)
				{
					__O.Remove("path");
				}
			}
			else
			{
				__O["path"] = Path;
			}

			if (Value == null)
			{
				if (__O.Property("value") != null)
				{
					__O.Remove("value");
				}
			}
			else
			{
				__O["value"] = Value;
			}

			return __O;
		}

		/// <summary>
		/// Serializes the model instance into a JSON string.
		/// </summary>
		/// <returns>The serialized string.</returns>
		[DebuggerStepThrough]
		public override string ToString()
		{
			// Saving first makes the text reflect current properties. __O is updated as a side
			// effect.
			__Save();

			return RoundtripDataHelper.Serialize(__O, Formatting.None);
		}

		/// <summary>
		/// Serializes the model instance into a JSON string, optionally indenting output.
		/// </summary>
		/// <param name="indented">Pass <c>true</c> to indent the JSON.</param>
		/// <returns>The serialized string.</returns>
		[DebuggerStepThrough]
		public string ToString(bool indented)
		{
			__Save();

			return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
		}

		/// <summary>
		/// Returns a deep copy of the raw <see cref="JObject"/>, saving the model to it first.
		/// </summary>
		/// <returns>The deep cloned JSON.</returns>
		[DebuggerStepThrough]
		public JObject ToJObject()
		{
			__Save();

			// Cloned so edits to the returned object don't reach this instance's JSON.
			return (JObject)RoundtripDataHelper.DeepClone(__O);
		}

		/// <summary>
		/// Serializes the model instance into a UTF-8 encoded JSON string embedded into a byte array.
		/// </summary>
		/// <returns>The UTF-8 encoded JSON string byte array.</returns>
		[DebuggerStepThrough]
		public virtual byte[] ToBytes()
		{
			__Save();

			return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
		}

		/// <summary>
		/// Creates a deep copy of the model instance.
		/// </summary>
		/// <returns>The cloned instance.</returns>
		[DebuggerStepThrough]
		public PartialUpdateOperation DeepClone()
		{
			__Save();

			// The copy is rebuilt from cloned JSON, so it shares no JObject with this instance.
			return CreateFrom((JObject)RoundtripDataHelper.DeepClone(__O));
		}

		/// <summary>
		/// Converts the instance into a derived type.
		/// </summary>
		/// <typeparam name="T">Specifies the derived type.</typeparam>
		/// <param name="noClone">Optionally specifies that the model will not be deep cloned (defaults to <c>false</c>).</param>
		/// <returns>The derived instance.</returns>
		[DebuggerStepThrough]
		public T ToDerived<T>(bool noClone = false)
			where T : PartialUpdateOperation, IRoundtripData
		{
			__Save();

			// With noClone the derived instance shares this JObject, so whatever either one saves
			// shows up in the other's JSON.
			return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : (JObject)RoundtripDataHelper.DeepClone(__O));
		}

		/// <summary>
		/// Compares this instance against another <see cref="PartialUpdateOperation"/> instance for equality.
		/// </summary>
		/// <param name="obj">The instance being compared to this instance.</param>
		/// <returns><c>true</c> when both instances have equal properties.</returns>
		[DebuggerStepThrough]
		public override bool Equals(object obj)
		{
			if (object.ReferenceEquals(this, obj))
			{
				return true;
			}

			var other = obj as PartialUpdateOperation;

			if ((object)other == null)
			{
				return false;
			}
			else
			{
				// Both instances are saved first so the comparison sees current property values,
				// which writes into each JObject as a side effect. JToken.DeepEquals ignores key
				// order but also compares any keys the model doesn't map.
				__Save();
				other.__Save();

				return JToken.DeepEquals(__O, other.__O);
			}
		}

		/// <inheritdoc />
		[DebuggerStepThrough]
		public override int GetHashCode()
		{
			// Always throws, so an instance can't be used as a Dictionary key or stored in a
			// HashSet, even though Equals compares by content.
			throw new InvalidOperationException($"At least one data model property must be tagged by [HashSourceAttribute].");
		}

		/// <summary>
		/// Serializes the model's JSON to a stream.
		/// </summary>
		/// <param name="stream">The output stream.</param>
		[DebuggerStepThrough]
		public virtual void WriteJsonTo(Stream stream)
		{
			__Save();

			// Disposing the JsonTextWriter also disposes the StreamWriter, which leaves the
			// caller's stream open, like the readers in CreateFrom.
			using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
			{
				__O.WriteTo(jsonWriter);
			}
		}

		/// <summary>
		/// Serializes the model's JSON to a stream asynchronously.
		/// </summary>
		/// <param name="stream">The output stream.</param>
		[DebuggerStepThrough]
		public virtual async Task WriteJsonToAsync(Stream stream)
		{
			await SyncContext.ClearAsync;

			__Save();
			// JToken.ToString() produces indented JSON, so this output differs in whitespace from
			// WriteJsonTo. The stream is left open here.
			await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
		}
	}
}

#pragma warning restore
