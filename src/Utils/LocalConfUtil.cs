/*
 * Saves an object to an XML file and loads one back with XmlSerializer. Neither method throws on
 * failure; both log the exception through NLog, then saving just returns and loading returns
 * default(T), so callers must check the result.
 */
using System;
using System.IO;
using NLog;
using System.Xml;
using System.Xml.Serialization;

namespace OmmBase.Utils
{
    public static class LocalConfUtil
    {
        public static void SerializeObject<T>(T serializableObject, string fileName)
        {
            // A null object writes nothing, so an existing file keeps its contents.
            if (serializableObject == null) return;

            try
            {
                var xmlDocument = new XmlDocument();
                // The serializer uses the runtime type rather than T, so members declared on a
                // derived class are written too.
                var serializer = new XmlSerializer(serializableObject.GetType());
                using (MemoryStream stream = new MemoryStream())
                {
                    serializer.Serialize(stream, serializableObject);
                    // The stream is rewound after writing, because otherwise Load would start at
                    // the end and find no XML.
                    stream.Position = 0;
                    xmlDocument.Load(stream);
                    xmlDocument.Save(fileName);
                }
            }
            catch (Exception ex)
            {
                var logger = LogManager.GetCurrentClassLogger();
                logger.Error(ex, "Unable to serialize the object!");
            }
        }

        public static T DeSerializeObject<T>(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return default(T);

            T objectOut = default(T);

            try
            {
                var xmlDocument = new XmlDocument();
                // The resolver is cleared here and on the reader below so that neither one fetches
                // external DTDs or entities referenced by the file.
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(fileName);
                string xmlString = xmlDocument.OuterXml;

                using (StringReader read = new StringReader(xmlString))
                {
                    Type outType = typeof(T);

                    var serializer = new XmlSerializer(outType);
                    using (XmlReader reader = new XmlTextReader(read) { XmlResolver = null })
                    {
                        objectOut = (T) serializer.Deserialize(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                var logger = LogManager.GetCurrentClassLogger();
                logger.Error(ex, "Unable to deserialize the object!");
            }

            return objectOut;
        }
    }
}
