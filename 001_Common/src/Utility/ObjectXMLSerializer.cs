/*
 * Reads and writes one object of type T as an XML file through XmlSerializer, each call opening
 * and closing its own file stream.
 */
using System.IO;
using System.Xml.Serialization;

namespace Common.Utility
{
    /// <summary>
    ///     Loads and saves an object as XML.
    /// </summary>
    public static class ObjectXMLSerializer<T> where T : class
    {
        public static T Load(string path)
        {
            using (var stream = File.OpenRead(path))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }

        public static void Save(T serializableObject, string path)
        {
            // File.Create replaces any existing file at the path with the new XML.
            using (var stream = File.Create(path))
                new XmlSerializer(typeof(T)).Serialize(stream, serializableObject);
        }
    }
}
