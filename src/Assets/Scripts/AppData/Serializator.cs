/*
 * Reads and writes one object of type T as XML with XmlSerializer. Save and Load use a file path
 * fixed at construction, while LoadFromFile and LoadFromTextAsset parse the text of a Unity
 * TextAsset held in memory. Every call builds a new serializer from T plus the extra types
 * currently set, so SetExtraTypes must run before a Save or Load that needs derived types. A
 * missing file or a null asset gives default(T) instead of an error.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets.Scripts.AppData
{
    /// <summary>
    ///     Сериализатор объектов.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Serializator<T>
    {
        private readonly string _path = string.Empty;
        /// <summary>
        /// An empty array means the serializer knows only T and the types T itself declares until
        /// SetExtraTypes is called.
        /// </summary>
        private Type[] _extraTypes = new Type[0];

        public Serializator(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Replaces the previous array rather than adding to it. The change applies to the next
        /// Save or Load, because a serializer is built per call.
        /// </summary>
        public void SetExtraTypes(Type[] extraTypes)
        {
            _extraTypes = extraTypes;
        }

        /// <summary>
        ///     Сохранить объект в файл.
        /// </summary>
        /// <param name="obj">
        ///     Сохраняемый объект.
        /// </param>
        public void Save(T obj)
        {
            // FileMode.Create truncates an existing file before serializing, so the old contents
            // are gone even if Serialize then throws.
            var fs = new StreamWriter(new FileStream(_path, FileMode.Create, FileAccess.ReadWrite), System.Text.Encoding.UTF8);
            try
            {
                var xmlSerializer = new XmlSerializer(typeof(T), _extraTypes);
                xmlSerializer.Serialize(fs, obj);
            }
            catch (SerializationException e)
            {
                Debug.Log("Failed to serialize. Reason: " + e.Message);
                throw;
            }
            finally
            {
                // Closing the writer also closes the inner FileStream, which releases the file
                // handle even when serialization fails.
                fs.Close();
            }
        }

        /// <summary>
        ///     Загрузить объект из файла в памяти.
        /// </summary>
        /// <param name="textFile">
        ///     XML-файл для загрузки объекта.
        /// </param>
        /// <returns>
        ///     Загруженный объект.
        /// </returns>
        public T LoadFromFile(TextAsset textFile)
        {
            // With a null asset the result is default(T), which is null for reference types.
            // Callers must check for it.
            if (textFile == null) return default(T);

            var obj = default(T);
            try
            {
                var xmlSerializer = new XmlSerializer(typeof(T), _extraTypes);
                using (var reader = new StringReader(textFile.text))
                {
                    obj = (T) xmlSerializer.Deserialize(reader);
                }
            }
            catch (SerializationException e)
            {
                Debug.Log("Failed to deserialize. Reason: " + e.Message);
                throw;
            }
            return obj;
        }

        /// <summary>
        ///     Загрузить объект из файла.
        /// </summary>
        /// <returns>
        ///     Загруженный объект.
        /// </returns>
        public T Load()
        {
            // A missing file is not an error here. For a reference T the caller gets null and has
            // to tell it apart from a loaded object.
            if (!File.Exists(_path)) return default(T);

            var fs = new FileStream(_path, FileMode.Open);
            var obj = default(T);
            try
            {
                var xmlSerializer = new XmlSerializer(typeof (T), _extraTypes);
                obj = (T) xmlSerializer.Deserialize(fs);
            }
            catch (SerializationException e)
            {
                Debug.Log("Failed to deserialize. Reason: " + e.Message);
                throw;
            }
            finally
            {
                // Runs on both success and failure, so the file is never left open by this method.
                fs.Close();
            }
            return obj;
        }

        /// <summary>
        /// Десериализация объекта из текста в памяти.
        /// </summary>
        /// <param name="textFile">
        /// Файл с XML-текстом.
        /// </param>
        /// <returns>
        /// Загруженный объект.
        /// </returns>
        public T LoadFromTextAsset(TextAsset textFile)
        {
            // Same steps and results as LoadFromFile: a null asset gives default(T), otherwise the
            // asset's text is deserialized.
            if (textFile == null) return default(T);

            var obj = default(T);
            try
            {
                var xmlSerializer = new XmlSerializer(typeof(T), _extraTypes);
                using (var reader = new StringReader(textFile.text))
                {
                    obj = (T)xmlSerializer.Deserialize(reader);
                }
            }
            catch (SerializationException e)
            {
                Debug.Log("Failed to deserialize. Reason: " + e.Message);
                throw;
            }
            return obj;
        }
    }
}
