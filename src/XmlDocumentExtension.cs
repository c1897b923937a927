using System.Collections.Generic;
using System.Xml;

namespace CALBETO.Visual.Components.Util
{
    public static class XmlDocumentExtension
    {
        public static string ReadAttribute(this XmlDocument xmlDoc, string nodePath, string attributName)
        {
            // The XPath must resolve to one node; if several match, only the first is read.
            XmlNode node = xmlDoc.SelectSingleNode(nodePath);
            if (node != null)
                if (node.Attributes[attributName] != null)
                    return node.Attributes[attributName].Value;
            // A missing node and a missing attribute both give an empty string, so it can't be
            // told apart from an attribute whose value is empty.
            return string.Empty;
        }

        private static void WriteAttribute(this XmlDocument xmlDoc, XmlNode xmlNode, string attributName, string attributeValue)
        {
            // An existing attribute is overwritten in place, so repeated calls never create
            // duplicates.
            if (xmlNode.Attributes[attributName] != null)
            {
                xmlNode.Attributes[attributName].Value = attributeValue;
            }
            else
            {
                XmlAttribute newAttribute = xmlDoc.CreateAttribute(attributName);
                newAttribute.Value = attributeValue;
                xmlNode.Attributes.Append(newAttribute);
            }
        }

        /// <summary>
        /// Creates a node at the specified path if it doesn't already exist.
        /// </summary>
        /// <param name="xmlDoc">The xml document.</param>
        /// <param name="rootPath">Specified path</param>
        /// <param name="nodeName">Name of the newly created node at the specified path.</param>
        public static XmlNode WriteNode(this XmlDocument xmlDoc, string rootPath, string nodeName)
        {
            // The node name is joined onto rootPath as an XPath step, so it must be a plain
            // element name for the lookup to find a node this method created.
            XmlNode newNode = xmlDoc.SelectSingleNode(rootPath + "/" + nodeName);
            if (newNode == null)
            {
                XmlNode root = xmlDoc.SelectSingleNode(rootPath);
                // Only one level is created; if the parent path does not exist, null comes back
                // and nothing is added.
                if (root == null) return null;
                newNode = xmlDoc.CreateElement(nodeName);
                root.AppendChild(newNode);
            }
            return newNode;
        }

        /// <summary>
        /// Create a node at the specific path if it doesn't already exist. Sets the attribute or adds one if not existing.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="rootPath">The root path.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="attributeValue">The attribute value.</param>
        /// <returns></returns>
        public static XmlNode WriteNode(this XmlDocument xmlDoc, string rootPath, string nodeName, string attributeName, string attributeValue)
        {
            XmlNode newNode = xmlDoc.SelectSingleNode(rootPath + "/" + nodeName);
            if (newNode == null)
            {
                XmlNode root = xmlDoc.SelectSingleNode(rootPath);
                if (root == null) return null;
                newNode = xmlDoc.CreateElement(nodeName);
                root.AppendChild(newNode);
            }
            // The attribute is set whether the node was found or newly created, so an existing
            // value is replaced.
            WriteAttribute(xmlDoc, newNode, attributeName, attributeValue);
            return newNode;
        }

        /// <summary>
        /// Create a node at the specific path if it doesn't already exist. Sets/adds attributes.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="rootPath">The root path.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="attributes">The attributes</param>
        /// <returns></returns>
        public static XmlNode WriteNode(this XmlDocument xmlDoc, string rootPath, string nodeName, List<KeyValuePair<string, string>> attributes)
        {
            XmlNode newNode = xmlDoc.SelectSingleNode(rootPath + "/" + nodeName);
            if (newNode == null)
            {
                XmlNode root = xmlDoc.SelectSingleNode(rootPath);
                if (root == null) return null;
                newNode = xmlDoc.CreateElement(nodeName);
                root.AppendChild(newNode);
            }
            // Attributes are applied in list order; a repeated key ends up with the last value
            // given.
            foreach (KeyValuePair<string, string> kvp in attributes)
                WriteAttribute(xmlDoc, newNode, kvp.Key, kvp.Value);

            return newNode;
        }
    }
}
