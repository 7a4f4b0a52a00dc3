using System.Xml;


public class XMLParser
{
	public XMLParser()
	{
		
	}
	
	/// <summary>
	/// Returns a document node whose key is the root element's tag, holding a list with that element;
	/// each element keeps its children as one list per tag name, in document order, and its attributes
	/// as strings under "@" + name. Null when the file can't be read.
	/// </summary>
	public XMLNode ParseFile(string path)
	{
		XmlDocument doc = new XmlDocument();
		try
		{
			doc.Load(path);
		}
		catch
		{
			return null;
		}
		
		XMLNode document = new XMLNode();
		AddElement(document, doc.DocumentElement);
		return document;
	}
	
	private void AddElement(XMLNode parent, XmlElement element)
	{
		XMLNode node = new XMLNode();
		foreach (XmlAttribute attribute in element.Attributes)
		{
			node["@" + attribute.Name] = attribute.Value;
		}
		foreach (XmlNode child in element.ChildNodes)
		{
			if (child is XmlElement)
			{
				AddElement(node, (XmlElement)child);
			}
		}
		
		XMLNodeList list = parent[element.Name] as XMLNodeList;
		if (list == null)
		{
			list = new XMLNodeList();
			parent[element.Name] = list;
		}
		list.Push(node);
	}
}
