/*
 * Builds the starting RunTimeData.PlayerCollection from bundled XML. Each listed id is paired with
 * the first matching card in CardData, and unmatched ids are skipped.
 */
using System.Xml;
using System.Xml.Schema;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class XMLLoadPlayerCollection : IXMLDataRead
{
	public void Load()
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		TextAsset txtAsset = (TextAsset)Resources.Load("XML/Collection");
		xmlDoc.LoadXml(txtAsset.text);

		foreach (XmlNode possibleCard in xmlDoc.DocumentElement.ChildNodes)
		{
			foreach (sCardData card in RunTimeData.CardData)
			{
				if (card != null && int.Parse(possibleCard.Attributes["id"].InnerText) == card.id)
				{
					sPlayerCard playerCard = new sPlayerCard();
					playerCard.Card = card;
					foreach(XmlNode propreties in possibleCard)
					{
						// Every child is parsed as an integer before its name is checked, so even
						// unrecognised elements need integer text.
						int value = int.Parse(propreties.InnerText);
						switch (propreties.Name)
						{
						case "level":
							playerCard.Level = value;
							break;
						case "xp":
							playerCard.XP = value;
							break;
						case "nb":
							playerCard.Nb = value;
							break;
						}
					}
					RunTimeData.PlayerCollection.Add(playerCard);
					break;
				}
			}
		}
	}
}
