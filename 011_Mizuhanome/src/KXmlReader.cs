/*
 * Wraps an XmlDocument so XML loaded from a string or a URL can be queried by XPath, returning
 * each match either as its inner markup or as a new reader built from that markup. find and lookup
 * return the markup text. findObject and lookupObject put each match's content under a fresh root
 * element, so callers read nested fields with paths like /root/field. Every query skips matches
 * whose InnerXml is empty.
 */
using System.Collections;
using System.Xml;


public class KXmlReader {

	private XmlDocument document;
	private XmlElement rootElement;

	public string defaultRootElementName = "root";

	/* XML文字列からKXmlReader objectを生成 */
	public static KXmlReader CreateFromString(string xml) {
		KXmlReader obj = new KXmlReader();
		obj.document = new XmlDocument();
		obj.document.XmlResolver = null;
		obj.document.LoadXml(xml);
		obj.rootElement = obj.document.DocumentElement;

		return obj;
	}

	/* URLからKXmlReader objectをつくる */
	public static KXmlReader CreateFromURL(string url) {
		KXmlReader obj = new KXmlReader();
		obj.document = new XmlDocument();
		obj.document.XmlResolver = null;
		XmlReaderSettings settings = new XmlReaderSettings();
		// With this setting a DTD in the reply is skipped, where the default Prohibit setting
		// would make Load throw.
		settings.DtdProcessing = DtdProcessing.Ignore;
		using (XmlReader reader = XmlReader.Create(url, settings)) {
			obj.document.Load(reader);
		}
		obj.rootElement = obj.document.DocumentElement;

		return obj;
	}

	private KXmlReader() {
	}
	
	/* 検索対象の内容を配列に格納して返す */
	public ArrayList find(string nodePath) {
		ArrayList result = new ArrayList();
		
		// XPath is evaluated from rootElement, but paths starting with / are absolute, so callers
		// pass the full path from the document root.
		XmlNodeList nodes = rootElement.SelectNodes(nodePath);
		foreach(XmlNode node in nodes) {
			if( node.InnerXml != "" ) {
				result.Add(node.InnerXml);
			}
		}

		return result;
	}

	public ArrayList findObject(string nodePath, string rootElementName) {
		ArrayList result = new ArrayList();
		
		XmlNodeList nodes = rootElement.SelectNodes(nodePath);
		foreach(XmlNode node in nodes) {
			if( node.InnerXml != "" ) {
				// Example: a match <site><team_id>3</team_id></site> becomes
				// <root><team_id>3</team_id></root>. A root name that is not a valid XML name
				// makes LoadXml throw.
				KXmlReader obj = KXmlReader.CreateFromString("<" + rootElementName + ">" + node.InnerXml + "</" + rootElementName + ">");
				result.Add(obj);
			}
		}

		return result;
	}

	public ArrayList findObject(string nodePath) {
		return this.findObject(nodePath, this.defaultRootElementName);
	}

	public string lookup(string nodePath) {
		XmlNodeList nodes = rootElement.SelectNodes(nodePath);
		foreach(XmlNode node in nodes) {
			if( node.InnerXml != "" ) {
				return node.InnerXml;
			}
		}
		
		// null means no match had any content, and callers treat it as a missing value.
		return null;
	}

	public KXmlReader lookupObject(string nodePath, string rootElementName) {
		XmlNodeList nodes = rootElement.SelectNodes(nodePath);
		foreach(XmlNode node in nodes) {
			if( node.InnerXml != "" ) {
				KXmlReader obj = KXmlReader.CreateFromString("<" + rootElementName + ">" + node.InnerXml + "</" + rootElementName + ">");
				return obj;
			}
		}
		
		return null;
	}

	public KXmlReader lookupObject(string nodePath) {
		return this.lookupObject(nodePath, this.defaultRootElementName);
	}

}
