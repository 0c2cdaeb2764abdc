// Stand-in for the XMLParser plugin (XMLParser, XMLNode, XMLNodeList): the parsing is handed on to
// System.Xml. A node answers "@name" with its attribute, "_text" with its text and a tag name with
// the list of its children of that tag.
using System.Collections.Generic;
using System.Xml;

public class XMLNode
{
    private readonly Dictionary<string, object> entries = new Dictionary<string, object>();

    /// <summary>The entry for key, or null when the node has none.</summary>
    public object this[string key]
    {
        get
        {
            object value;
            entries.TryGetValue(key, out value);
            return value;
        }
        set { entries[key] = value; }
    }

    /// <summary>Follows a path like "servers>0>server": a tag, an index into its list, a tag...</summary>
    public XMLNodeList GetNodeList(string path)
    {
        object current = this;
        foreach (string part in path.Split('>'))
        {
            int index;
            if (current is XMLNodeList list && int.TryParse(part, out index))
            {
                current = index < list.Count ? list[index] : null;
            }
            else if (current is XMLNode node)
            {
                current = node[part];
            }
            else
            {
                return null;
            }
        }
        return current as XMLNodeList;
    }

    internal void Add(string tag, XMLNode child)
    {
        XMLNodeList list = this[tag] as XMLNodeList;
        if (list == null)
        {
            list = new XMLNodeList();
            this[tag] = list;
        }
        list.Add(child);
    }
}

public class XMLNodeList : List<XMLNode>
{
}

public class XMLParser
{
    /// <summary>The document as a node whose only child list is the root element's tag.</summary>
    public XMLNode Parse(string content)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(content);
        XMLNode top = new XMLNode();
        top.Add(doc.DocumentElement.Name, Convert(doc.DocumentElement));
        return top;
    }

    private static XMLNode Convert(XmlElement element)
    {
        XMLNode node = new XMLNode();
        node["_text"] = element.InnerText;
        foreach (XmlAttribute attribute in element.Attributes)
        {
            node["@" + attribute.Name] = attribute.Value;
        }
        foreach (XmlNode child in element.ChildNodes)
        {
            if (child is XmlElement e)
            {
                node.Add(e.Name, Convert(e));
            }
        }
        return node;
    }
}
