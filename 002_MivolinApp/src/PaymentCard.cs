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
using Couchbase.Linq;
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
using SkiaSharp.Views.Forms;
using Mivolin.App.Native;
using Sharpnado.Shadows;
using SkiaSharp;
using Mivolin.Web;
using Neon.Xamarin.Maps;
using System.Net.Http;
using Mivolin;
using System.Text;

namespace Mivolin.App
{
	/// <summary>
	/// Holds the information about a payment card.
	/// </summary>
	public class PaymentCard : PaymentMethod
	{

		//---------------------------------------------------------------------
		// Static members

		static PaymentCard() { NeonHelper.PackageReferenceToNeonCommonIsRequired(); }

		// JSON serialization helpers:

		/// <summary>
		/// (Static) Creates a new instance by deserializing a JSON string.
		/// </summary>
		/// <param name="jsonText">Accepts the source text.</param>
		/// <returns>The new instance.</returns>
		[DebuggerStepThrough]
		public static new PaymentCard CreateFrom(string jsonText)
		{
			// Empty text throws ArgumentNullException, just like null.
			if (string.IsNullOrEmpty(jsonText))
			{
				throw new ArgumentNullException(nameof(jsonText));
			}

			var instance = new PaymentCard(RoundtripDataHelper.Deserialize<JObject>(jsonText));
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
		public static new PaymentCard CreateFrom(JObject jObject)
		{
			if (jObject == null)
			{
				throw new ArgumentNullException(nameof(jObject));
			}

			// The JObject is bound without copying, so saving this card writes into the caller's
			// object.
			var instance = new PaymentCard(jObject);
			instance.__Load(isDerived: false);

			return instance;
		}

		/// <summary>
		/// (Static) Creates a new instance type bound to a JSON stream.
		/// </summary>
		/// <param name="stream">The input stream.</param>
		/// <param name="encoding">Optionally specifies the text encoding (defaults to <see cref="Encoding.UTF8"/>).</param>
		/// <returns>The new <see cref="PaymentCard"/> type instance.</returns>
		[DebuggerStepThrough]
		public static new PaymentCard CreateFrom(Stream stream, Encoding encoding = null)
		{
			encoding = encoding ?? Encoding.UTF8;

			if (stream == null)
			{
				throw new ArgumentNullException(nameof(stream));
			}

			PaymentCard instance;

			// leaveOpen keeps the caller's stream open, and a byte order mark doesn't change the
			// encoding used.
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
		public static new PaymentCard CreateFrom(byte[] bytes)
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
		/// <returns>The new <see cref="PaymentCard"/> type instance.</returns>
		[DebuggerStepThrough]
		public static new async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
		{
			// Continues off the caller's synchronization context, so the read doesn't resume on
			// the UI thread.
			await SyncContext.ClearAsync;

			encoding = encoding ?? Encoding.UTF8;

			if (stream == null)
			{
				throw new ArgumentNullException(nameof(stream));
			}

			PaymentCard instance;

			using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
			{
				instance = CreateFrom(await reader.ReadToEndAsync());
			}

			instance.__Load(isDerived: false);
			// Typed as Task<object>, so callers cast the result to PaymentCard.
			return instance;
		}

		/// <summary>
		/// (Static) Creates a new instance by deserializing the JSON returned by a <see cref="JsonResponse"/>.
		/// </summary>
		/// <param name="response">The instance response.</param>
		/// <returns>The restored instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown if the <paramref name="response"/> is null.</exception>
		[DebuggerStepThrough]
		public static new PaymentCard CreateFrom(JsonResponse response)
		{
			if (response == null)
			{
				throw new ArgumentNullException(nameof(response));
			}

			// A null or empty JsonText ends in the ArgumentNullException from CreateFrom(string).
			return CreateFrom(response.JsonText);
		}

		/// <summary>
		/// Tests two instances of <see cref="PaymentCard"/> for equality.
		/// </summary>
		/// <param name="value1">The first value or <c>null</c>.</param>
		/// <param name="value2">The second value or <c>null</c>.</param>
		/// <returns>
		///		<c>true</c> when the values passed are equal or when both are <c>null</c>, <c>false</c> otherwise.  Note
		///		that <c>false</c> will always be returned when only one of the values is <c>null</c>.
		/// </returns>
		[DebuggerStepThrough]
		public static bool operator == (PaymentCard value1, PaymentCard value2)
		{
			// The object casts compare references without re-entering this operator. Because it is
			// declared for PaymentCard, comparisons through PaymentMethod-typed variables don't
			// reach it.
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
		/// Tests two instances of <see cref="PaymentCard"/> for inequality.
		/// </summary>
		/// <param name="value1">The first value or <c>null</c>.</param>
		/// <param name="value2">The second value or <c>null</c>.</param>
		/// <returns>
		///		<c>true</c> when the values passed are not equal or when only one of the 
		///		values is <c>null</c>, <c>false</c> otherwise.
		/// </returns>
		[DebuggerStepThrough]
		public static bool operator != (PaymentCard value1, PaymentCard value2)
		{
			return !(value1 == value2);
		}

		//---------------------------------------------------------------------
		// Instance members

		/// <summary>
        /// Default constructor.
        /// </summary>
		[DebuggerStepThrough]
		public PaymentCard()
			: base()
		{
		}

		/// <summary>
		/// Constructor specifying the disconnected raw JSON object hierarchy.
		/// </summary>
		/// <param name="jObject">The raw JSON object.</param>
		[DebuggerStepThrough]
		protected PaymentCard(JObject jObject)
			: base(jObject)
		{
		}

		/// <summary>
		/// ID of the payment card.
		/// </summary>
		[JsonProperty("Id", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
		public  new string Id
		{
			get { return __Id; }
			set { if (value != __Id) { __Id = value; RaisePropertyChanged(); } }
		}
		private  string __Id;

		/// <summary>
		/// Card number.
		/// </summary>
		[JsonProperty("Number", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
		public string Number
		{
			get { return __Number; }
			set { if (value != __Number) { __Number = value; RaisePropertyChanged(); } }
		}
		private string __Number;

		/// <summary>
		/// Name of the card holder.
		/// </summary>
		[JsonProperty("Name", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
		public string Name
		{
			get { return __Name; }
			set { if (value != __Name) { __Name = value; RaisePropertyChanged(); } }
		}
		private string __Name;

		/// <summary>
		/// Expiration month.
		/// </summary>
		[JsonProperty("ExpirationMonth", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
		public long? ExpirationMonth
		{
			get { return __ExpirationMonth; }
			set { if (value != __ExpirationMonth) { __ExpirationMonth = value; RaisePropertyChanged(); } }
		}
		private long? __ExpirationMonth;

		/// <summary>
		/// Expiration year.
		/// </summary>
		[JsonProperty("ExpirationYear", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
		public long? ExpirationYear
		{
			get { return __ExpirationYear; }
			set { if (value != __ExpirationYear) { __ExpirationYear = value; RaisePropertyChanged(); } }
		}
		private long? __ExpirationYear;

		/// <summary>
		/// Last 4 digits of the credit card.
		/// </summary>
		[JsonProperty("LastFour", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
		public string LastFour
		{
			get { return __LastFour; }
			set { if (value != __LastFour) { __LastFour = value; RaisePropertyChanged(); } }
		}
		private string __LastFour;

		/// <summary>
		/// Security code of the card, if known.
		/// </summary>
		[JsonProperty("SecurityCode", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
		public string SecurityCode
		{
			get { return __SecurityCode; }
			set { if (value != __SecurityCode) { __SecurityCode = value; RaisePropertyChanged(); } }
		}
		private string __SecurityCode;

		/// <summary>
		/// Postal code of the card.
		/// </summary>
		[JsonProperty("PostalCode", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
		public string PostalCode
		{
			get { return __PostalCode; }
			set { if (value != __PostalCode) { __PostalCode = value; RaisePropertyChanged(); } }
		}
		private string __PostalCode;

		/// <summary>
		/// Card type (if known).
		/// </summary>
		[JsonProperty("Type", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
		public PaymentCardType Type
		{
			get { return __Type; }
			set { if (value != __Type) { __Type = value; RaisePropertyChanged(); } }
		}
		private PaymentCardType __Type;

		/// <summary>
		/// A description of the card.  This could be blank.
		/// </summary>
		[JsonProperty("Description", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
		public string Description
		{
			get { return __Description; }
			set { if (value != __Description) { __Description = value; RaisePropertyChanged(); } }
		}
		private string __Description;
		/// <summary>
		/// Updates the model properties from the raw JSON object.
		/// </summary>
		/// <param name="source">Optionally specifies the new source JSON object.</param>
		/// <param name="isDerived">Optionally specifies that the model is a derived type.</param>
		[DebuggerStepThrough]
		public override void __Load(JObject source = null, bool isDerived = false)
		{
			if (source != null)
			{
				this.__O = source;
			}

			if (__O == null)
			{
				__O = new JObject();
			}

			// Base properties load from the same __O first. The source is assigned above because
			// base.__Load is called without it.
			base.__Load(isDerived: true);

			JProperty jProperty;

			// Read after the base load. This property hides the base Id, so code holding a
			// PaymentMethod reference sees the base value instead.
			jProperty = __O.Property("Id");
			if (jProperty != null)
			{
				Id = (string)jProperty.Value;
			}
			jProperty = __O.Property("Number");
			if (jProperty != null)
			{
				Number = (string)jProperty.Value;
			}
			jProperty = __O.Property("Name");
			if (jProperty != null)
			{
				Name = (string)jProperty.Value;
			}
			jProperty = __O.Property("ExpirationMonth");
			if (jProperty != null)
			{
				// A JSON null gives a null month, while a missing key leaves the current value.
				ExpirationMonth = jProperty.Value.ToObject<long?>(RoundtripDataHelper.Serializer);
			}
			jProperty = __O.Property("ExpirationYear");
			if (jProperty != null)
			{
				ExpirationYear = jProperty.Value.ToObject<long?>(RoundtripDataHelper.Serializer);
			}
			jProperty = __O.Property("LastFour");
			if (jProperty != null)
			{
				LastFour = (string)jProperty.Value;
			}
			jProperty = __O.Property("SecurityCode");
			if (jProperty != null)
			{
				SecurityCode = (string)jProperty.Value;
			}
			jProperty = __O.Property("PostalCode");
			if (jProperty != null)
			{
				PostalCode = (string)jProperty.Value;
			}
			jProperty = __O.Property("Type");
			if (jProperty != null)
			{
				Type = jProperty.Value.ToObject<PaymentCardType>(RoundtripDataHelper.Serializer);
			}
			jProperty = __O.Property("Description");
			if (jProperty != null)
			{
				Description = (string)jProperty.Value;
			}
		}

		/// <summary>
		/// Saves the model properties into the raw JSON object.
		/// </summary>
		/// <returns>The updated <see cref="JObject"/>.</returns>
		[DebuggerStepThrough]
		public override JObject __Save()
		{
			// base.__Save below writes into this same object, so it must exist first.
			if (__O == null)
			{
				__O = new JObject();
			}

			base.__Save();
			// Id is written even when null, giving "Id": null rather than removing the key as the
			// other properties do. Because it comes after base.__Save, this value is what ends up
			// under "Id".
			__O["Id"] = Id;
			// Null removes the key rather than writing JSON null, so null and absent compare
			// equal.
			if (Number == null)
			{
				if (__O.Property("Number") != null)
				{
					__O.Remove("Number");
				}
			}
			else
			{
				__O["Number"] = Number;
			}

			if (Name == null)
			{
				if (__O.Property("Name") != null)
				{
					__O.Remove("Name");
				}
			}
			else
			{
				__O["Name"] = Name;
			}

			if (ExpirationMonth == null)
			{
				if (__O.Property("ExpirationMonth") != null)
				{
					__O.Remove("ExpirationMonth");
				}
			}
			else
			{
				// There is no range check, so any long, such as 13 for a month, is saved as given.
				__O["ExpirationMonth"] = RoundtripDataHelper.FromObject((long?)ExpirationMonth, typeof(PaymentCard), "ExpirationMonth");
			}

			if (ExpirationYear == null)
			{
				if (__O.Property("ExpirationYear") != null)
				{
					__O.Remove("ExpirationYear");
				}
			}
			else
			{
				__O["ExpirationYear"] = RoundtripDataHelper.FromObject((long?)ExpirationYear, typeof(PaymentCard), "ExpirationYear");
			}

			if (LastFour == null)
			{
				if (__O.Property("LastFour") != null)
				{
					__O.Remove("LastFour");
				}
			}
			else
			{
				// LastFour is stored on its own and is neither derived from nor checked against
				// Number.
				__O["LastFour"] = LastFour;
			}

			if (SecurityCode == null)
			{
				if (__O.Property("SecurityCode") != null)
				{
					__O.Remove("SecurityCode");
				}
			}
			else
			{
				// A non-null security code goes into __O and therefore into every serialized form:
				// ToString, ToBytes, WriteJsonTo and equality.
				__O["SecurityCode"] = SecurityCode;
			}

			if (PostalCode == null)
			{
				if (__O.Property("PostalCode") != null)
				{
					__O.Remove("PostalCode");
				}
			}
			else
			{
				__O["PostalCode"] = PostalCode;
			}

			// Unknown is never written. The key is dropped, so a missing "Type" means Unknown to
			// readers of the JSON, while __Load leaves Type as it was.
			if (Type == PaymentCardType.Unknown)
			{
				if (__O.Property("Type") != null)
				{
					__O.Remove("Type");
				}
			}
			else
			{
				__O["Type"] = RoundtripDataHelper.FromObject((PaymentCardType)Type, typeof(PaymentCard), "Type");
			}

			if (Description == null)
			{
				if (__O.Property("Description") != null)
				{
					__O.Remove("Description");
				}
			}
			else
			{
				__O["Description"] = Description;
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
			// Saving first keeps the text current, and __O is updated as a side effect.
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
		/// Serializes the model instance into a UTF-8 encoded JSON string embedded into a byte array.
		/// </summary>
		/// <returns>The UTF-8 encoded JSON string byte array.</returns>
		[DebuggerStepThrough]
		public override byte[] ToBytes()
		{
			__Save();

			return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
		}

		/// <summary>
		/// Creates a deep copy of the model instance.
		/// </summary>
		/// <returns>The cloned instance.</returns>
		[DebuggerStepThrough]
		public new PaymentCard DeepClone()
		{
			__Save();

			// The copy gets its own cloned JObject. Called through a PaymentMethod reference, the
			// hidden base DeepClone runs instead.
			return CreateFrom((JObject)RoundtripDataHelper.DeepClone(__O));
		}

		/// <summary>
		/// Converts the instance into a derived type.
		/// </summary>
		/// <typeparam name="T">Specifies the derived type.</typeparam>
		/// <param name="noClone">Optionally specifies that the model will not be deep cloned (defaults to <c>false</c>).</param>
		/// <returns>The derived instance.</returns>
		[DebuggerStepThrough]
		public new T ToDerived<T>(bool noClone = false)
			where T : PaymentCard, IRoundtripData
		{
			__Save();

			// With noClone the result shares this JObject, so saves on either one show up in the
			// other.
			return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : (JObject)RoundtripDataHelper.DeepClone(__O));
		}

		/// <summary>
		/// Compares this instance against another <see cref="PaymentCard"/> instance for equality.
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

			var other = obj as PaymentCard;

			if ((object)other == null)
			{
				return false;
			}
			else
			{
				// Saving both writes base and card properties into each JObject. A PaymentMethod
				// that isn't a PaymentCard has already returned false above. DeepEquals ignores
				// key order but compares unmapped keys too.
				__Save();
				other.__Save();

				return JToken.DeepEquals(__O, other.__O);
			}
		}

		/// <inheritdoc />
		[DebuggerStepThrough]
		public override int GetHashCode()
		{
			// Always throws, so a card can't be a Dictionary key or HashSet member even though
			// Equals compares by content.
			throw new InvalidOperationException($"At least one data model property must be tagged by [HashSourceAttribute].");
		}

		/// <summary>
		/// Serializes the model's JSON to a stream.
		/// </summary>
		/// <param name="stream">The output stream.</param>
		[DebuggerStepThrough]
		public override void WriteJsonTo(Stream stream)
		{
			__Save();

			// Disposing the writer leaves the caller's stream open, like WriteJsonToAsync.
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
		public override async Task WriteJsonToAsync(Stream stream)
		{
			await SyncContext.ClearAsync;

			__Save();
			// JToken.ToString() indents, so this output differs in whitespace from the compact
			// text of WriteJsonTo.
			await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
		}
	}
}

#pragma warning restore
