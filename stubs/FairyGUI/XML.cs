// Stand-in for FairyGUI.Utils.XML: an XML element parsed from text.
using System.Xml.Linq;

namespace FairyGUI.Utils
{
    /// <summary>One XML element (the root of the parsed text); the game only hands it to UIPackage.SetStringsSource.</summary>
    public class XML
    {
        private readonly XElement _element;

        /// <summary>Parses the text; the XML is its root element.</summary>
        public XML(string xmlText)
        {
            _element = XElement.Parse(xmlText);
        }
    }
}
