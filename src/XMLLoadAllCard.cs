/*
 * Reads card definitions from the bundled XML resource into RunTimeData.CardData and also passes
 * each card to a local CardManager. Cards are stored so that a card's list index equals its id,
 * which SaveManager relies on when it indexes CardData by a saved id. Each node's attributes give
 * the id and name, and its child elements fill the remaining fields; unknown elements are skipped.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;


public class XMLLoadAllCard : IXMLDataRead
{
	public void Load()
	{
		CardManager cardManager = new CardManager();

		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		TextAsset txtAsset = (TextAsset)Resources.Load("XML/Cards");
		xmlDoc.LoadXml(txtAsset.text);
		int i = 0;
		
		foreach (XmlNode possibleCard in xmlDoc.DocumentElement.ChildNodes)
		{
			sCardData card = new sCardData();
			card.Init();
			card.id = int.Parse(possibleCard.Attributes["id"].InnerText);
			// Gaps in ascending ids are filled with null so that positions line up. For example,
			// ids 0, 1 and 4 give [card 0, card 1, null, null, card 4].
			while (card.id != i)
			{
				RunTimeData.CardData.Add(null);
				i++;
			}
			card.name = possibleCard.Attributes["name"].InnerText;
			foreach(XmlNode propreties in possibleCard.ChildNodes)
			{
				switch (propreties.Name)
				{
				case "id-mergeable":
					card.id_mergeable = int.Parse(propreties.InnerText);
					break;
				case "id-mergeable-special":
					card.id_mergeable_special = int.Parse(propreties.InnerText);
					break;
				case "id-result":
					card.id_result = int.Parse(propreties.InnerText);
					break;
				case "id-result-special":
					card.id_result_special = int.Parse(propreties.InnerText);
					break;
				case "id-evolution":
					card.id_evolution = int.Parse(propreties.InnerText);
					break;
				case "attack":
					card.attack = int.Parse(propreties.InnerText);
					break;
				case "defense":
					card.defense = int.Parse(propreties.InnerText);
					break;
				case "type":
					card.type = int.Parse(propreties.InnerText);
					break;
				case "elem":
					card.elem = int.Parse(propreties.InnerText);
					break;
				case "elem-type":
					card.elem_type = int.Parse(propreties.InnerText);
					break;
				case "animation":
					card.anime = propreties.InnerText;
					break;
				case "anim-elem":
					card.animElem = propreties.InnerText;
					break;
				case "level-min":
					card.level_min = int.Parse(propreties.InnerText);
					break;
				case "level-max":
					card.level_max = int.Parse(propreties.InnerText);
					break;
				case "rareness":
					card.rareness = int.Parse(propreties.InnerText);
					break;
				case "exclusive":
					// exclusive and salable are true for any text other than "0", while special is
					// true only for "1".
					card.exclusive = (propreties.InnerText.Equals("0")) ? false : true;
					break;
				case "salable":
					card.salable = (propreties.InnerText.Equals("0")) ? false : true;
					break;
				case "special":
					card.special = propreties.InnerText.Equals("1");
					break;
				case "value":
					card.val = int.Parse(propreties.InnerText);
					break;
				case "directions":
					DirectionParsed(card, propreties);
					break;
				}
			}
			RunTimeData.CardData.Add(card);
			cardManager.addCard(card);
			i++;
		}
	}
	
	/// <summary>
	/// Writes the child nodes by position into the card's directions array. Text "1" sets attack,
	/// "2" sets both attack and attackPlus, and anything else leaves both false.
	/// </summary>
	private void DirectionParsed(sCardData card, XmlNode node)
	{
		int i = 0;
		foreach(XmlNode dir in node)
		{
			card.directions[i].id = int.Parse(dir.Attributes["id"].InnerText);
			card.directions[i].attack = (dir.InnerText.Equals("1") || dir.InnerText.Equals("2"));
			card.directions[i++].attackPlus = (dir.InnerText.Equals("2"));
		}
	}
}
