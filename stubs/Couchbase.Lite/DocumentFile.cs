// Stand-in for Couchbase.Lite: the file behind a database, shared by every handle on the same path.

using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Couchbase.Lite
{
    /// <summary>
    /// The JSON file of one database: document ids to their string keys and values. Every read
    /// loads the file and every change writes it, under one lock per full path.
    /// </summary>
    internal sealed class DocumentFile
    {
        private const string DataFolderVariable = "MIVOLIN_PHONE_DATA";

        private static readonly Dictionary<string, DocumentFile> files = new Dictionary<string, DocumentFile>(StringComparer.Ordinal);
        private static readonly JsonSerializerOptions writeOptions = new JsonSerializerOptions { WriteIndented = true };

        private readonly string path;
        private readonly object sync = new object();

        private DocumentFile(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Returns the file of this database name in the data folder, the same object for the same path.
        /// </summary>
        public static DocumentFile Open(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("The database name is required.", nameof(name));
            }

            if (Path.GetFileName(name) != name)
            {
                throw new ArgumentException($"Database name [{name}] must not hold a folder.", nameof(name));
            }

            string folder = Environment.GetEnvironmentVariable(DataFolderVariable);

            if (string.IsNullOrEmpty(folder))
            {
                folder = Directory.GetCurrentDirectory();
            }

            Directory.CreateDirectory(folder);

            string fullPath = Path.GetFullPath(Path.Combine(folder, name));

            lock (files)
            {
                if (!files.TryGetValue(fullPath, out DocumentFile file))
                {
                    file = new DocumentFile(fullPath);
                    files.Add(fullPath, file);
                }

                return file;
            }
        }

        /// <summary>
        /// Returns a copy of the document's values, or null when it is not saved.
        /// </summary>
        public Dictionary<string, string> Read(string id)
        {
            lock (sync)
            {
                return Load().TryGetValue(id, out Dictionary<string, string> values) ? values : null;
            }
        }

        /// <summary>
        /// Saves the document's values in place of any saved before.
        /// </summary>
        public void Write(string id, Dictionary<string, string> values)
        {
            lock (sync)
            {
                Dictionary<string, Dictionary<string, string>> documents = Load();

                documents[id] = new Dictionary<string, string>(values);
                Store(documents);
            }
        }

        /// <summary>
        /// Removes the document; false when it was not saved.
        /// </summary>
        public bool Remove(string id)
        {
            lock (sync)
            {
                Dictionary<string, Dictionary<string, string>> documents = Load();

                if (!documents.Remove(id))
                {
                    return false;
                }

                Store(documents);

                return true;
            }
        }

        private Dictionary<string, Dictionary<string, string>> Load()
        {
            if (!File.Exists(path))
            {
                return new Dictionary<string, Dictionary<string, string>>();
            }

            string json = File.ReadAllText(path);

            if (string.IsNullOrWhiteSpace(json))
            {
                return new Dictionary<string, Dictionary<string, string>>();
            }

            return JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(json)
                ?? new Dictionary<string, Dictionary<string, string>>();
        }

        private void Store(Dictionary<string, Dictionary<string, string>> documents)
        {
            // Written beside the file and moved over it, so a reader never sees half a file.
            string temporary = path + ".tmp";

            File.WriteAllText(temporary, JsonSerializer.Serialize(documents, writeOptions));
            File.Move(temporary, path, true);
        }
    }
}
