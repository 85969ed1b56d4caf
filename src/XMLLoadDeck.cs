/*
 * Fills RunTimeData.PlayerDeck from the bundled default deck XML. For each listed id it adds the
 * first matching card in CardData, in XML order, and skips unknown ids.
 */
using System.Xml;
using System.Xml.Schema;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;


public class XMLLoadDeck : IXMLDataRead
{
	public void Load()
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		TextAsset txtAsset = (TextAsset)Resources.Load("XML/Deck");
		xmlDoc.LoadXml(txtAsset.text);

		foreach (XmlNode possibleCard in xmlDoc.DocumentElement.ChildNodes)
		{
			foreach (sCardData card in RunTimeData.CardData)
			{
				if (card != null && card.id == int.Parse(possibleCard.InnerText))
				{
					RunTimeData.PlayerDeck.Add(card);
					break;
				}
			}
		}
	}
}
