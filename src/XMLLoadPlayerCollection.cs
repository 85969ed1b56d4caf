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
				// Cards whose id is missing from CardData are silently left out.
				if (card != null && int.Parse(possibleCard.Attributes["id"].InnerText) == card.id)
				{
					sPlayerCard tmp = new sPlayerCard();
					tmp.Card = card;
					foreach(XmlNode propreties in possibleCard)
					{
						// Every child element must hold an integer, because it is parsed before
						// its name is checked.
						int j = int.Parse(propreties.InnerText);
						switch (propreties.Name)
						{
						case "level":
							tmp.Level = j;
							break;
						case "xp":
							tmp.XP = j;
							break;
						case "nb":
							tmp.Nb = j;
							break;
						}
					}
					RunTimeData.PlayerCollection.Add(tmp);
					break;
				}
			}
		}
	}
}
