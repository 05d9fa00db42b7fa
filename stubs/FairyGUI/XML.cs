// Stand-in for FairyGUI.Utils.XML: an XML element parsed from text.
using System.Collections.Generic;
using System.Xml.Linq;

namespace FairyGUI.Utils
{
    /// <summary>One XML element: name, attributes, inner text and child elements.</summary>
    public class XML
    {
        private readonly XElement _element;

        /// <summary>Parses the text; the XML is its root element.</summary>
        public XML(string xmlText)
        {
            _element = XElement.Parse(xmlText);
        }

        private XML(XElement element)
        {
            _element = element;
        }

        public string name
        {
            get { return _element.Name.LocalName; }
        }

        public string text
        {
            get { return _element.Value; }
        }

        public string GetAttribute(string attrName)
        {
            XAttribute attribute = _element.Attribute(attrName);
            return attribute == null ? null : attribute.Value;
        }

        /// <summary>The first child element of that name, or null.</summary>
        public XML GetNode(string selector)
        {
            XElement child = _element.Element(selector);
            return child == null ? null : new XML(child);
        }

        /// <summary>The child elements of that name (all of them when selector is null).</summary>
        public List<XML> Elements(string selector = null)
        {
            List<XML> list = new List<XML>();
            foreach (XElement child in selector == null ? _element.Elements() : _element.Elements(selector))
            {
                list.Add(new XML(child));
            }
            return list;
        }
    }
}
