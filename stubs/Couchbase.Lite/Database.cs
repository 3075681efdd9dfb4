// Stand-in for Couchbase.Lite: a database of documents (string keys to string values), kept in one
// JSON file per database name so it survives a restart of the app.

using System;
using System.Collections.Generic;

namespace Couchbase.Lite
{
    /// <summary>
    /// A named database of documents, kept in the file of that name in the phone's data folder.
    /// </summary>
    public sealed class Database : IDisposable
    {
        private readonly DocumentFile file;
        private bool closed;

        /// <summary>
        /// Opens the database of this name, creating its file on the first save.
        /// </summary>
        public Database(string name)
        {
            file = DocumentFile.Open(name);
        }

        /// <summary>
        /// Returns the document with this id as saved now, or null when there is none.
        /// </summary>
        public Document GetDocument(string id)
        {
            CheckOpen();

            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }

            Dictionary<string, string> values = file.Read(id);

            return values == null ? null : new Document(id, values);
        }

        /// <summary>
        /// Saves the document, replacing any saved document with the same id.
        /// </summary>
        public void Save(MutableDocument document)
        {
            CheckOpen();

            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            if (string.IsNullOrEmpty(document.Id))
            {
                throw new ArgumentException("The document has no id.", nameof(document));
            }

            file.Write(document.Id, document.Values);
        }

        /// <summary>
        /// Deletes the saved document with the id of this one.
        /// </summary>
        public void Delete(Document document)
        {
            CheckOpen();

            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            if (!file.Remove(document.Id))
            {
                throw new InvalidOperationException($"Document [{document.Id}] is not in the database.");
            }
        }

        /// <summary>
        /// Closes this handle; the saved documents stay in the file.
        /// </summary>
        public void Dispose()
        {
            closed = true;
        }

        private void CheckOpen()
        {
            if (closed)
            {
                throw new ObjectDisposedException(nameof(Database), "The database is closed.");
            }
        }
    }

    /// <summary>
    /// A copy of a saved document, read when it was fetched.
    /// </summary>
    public class Document : IDisposable
    {
        internal Document(string id, Dictionary<string, string> values)
        {
            Id = id;
            Values = new Dictionary<string, string>(values);
        }

        internal string Id { get; }

        internal Dictionary<string, string> Values { get; }

        /// <summary>
        /// Returns the string under this key, or null when the document has none.
        /// </summary>
        public string GetString(string key)
        {
            return Values.TryGetValue(key, out string value) ? value : null;
        }

        /// <summary>
        /// Releases the document; it holds nothing outside memory.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A new document to fill and save.
    /// </summary>
    public sealed class MutableDocument : Document
    {
        /// <summary>
        /// Makes an empty document with this id.
        /// </summary>
        public MutableDocument(string id)
            : base(id, new Dictionary<string, string>())
        {
        }

        /// <summary>
        /// Sets the string under this key.
        /// </summary>
        public void SetString(string key, string value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            Values[key] = value;
        }
    }
}
