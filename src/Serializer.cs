/*
 * Generic helpers that turn any XmlSerializer-compatible type into an XML string and back again.
 * In both directions a new serializer is built for the type T on each call.
 */
using System.Xml;
using System.Xml.Serialization;
using System.IO;
 
public class Serializer
{
    public static string SerializeObjectToString<T>(T obj)
    {
        string outXml = null;

        using (StringWriter sw = new StringWriter ())
        {
            XmlSerializer serializer = new XmlSerializer (typeof (T));
			serializer.Serialize(new XmlTextWriter(sw), obj);
			outXml = sw.ToString();
        }
        return outXml;
    }

    public static T DeserializeStringToObject<T>(string xml)
    {
		T obj;
        using (StringReader sr = new StringReader (xml))
        {
		    XmlSerializer serializer = new XmlSerializer (typeof (T));
			XmlTextReader xmlReader = new XmlTextReader(sr);
			// With no resolver, the reader fetches no external resources, such as DTDs that the
			// XML refers to.
			xmlReader.XmlResolver = null;
			obj = (T)serializer.Deserialize(xmlReader);
		}		
		return obj;
	}
}
