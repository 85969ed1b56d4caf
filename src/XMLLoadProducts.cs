/*
 * Sorts entries from the bundled Android product XML into non-consumables ("item" nodes) and
 * consumables ("coin" nodes), taking each node's first attribute value. Other nodes are ignored.
 */
using System.Xml;
using System.Xml.Schema;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class XMLLoadProducts : IXMLDataRead
{
	public void Load()
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		TextAsset txtAsset = (TextAsset)Resources.Load("XML/ProductsAndroid");
		xmlDoc.LoadXml(txtAsset.text);
		
		foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
		{
			switch (node.Name)
			{
			case "item":
				RunTimeData.ProductsManager.NonConsumables.Add(node.Attributes[0].Value);
				break;
			case "coin":
				RunTimeData.ProductsManager.Consumables.Add(node.Attributes[0].Value);
				break;
			}
		}
	}
}
