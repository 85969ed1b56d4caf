/*
 * Loads mission scripts from a bundled XML file into RunTimeData.MissionAction, using the French
 * file when the system language is French. Each mission holds phases. Each phase can carry an
 * opponent deck, a board layout and start or end dialogue, and each of these is parsed by its own
 * method from the phase's child elements.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class XMLLoadMissionAction : IXMLDataRead 
{
	public void Load()
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;

		TextAsset txtAsset = (TextAsset)Resources.Load(getLocalizatedXMLFile());
		xmlDoc.LoadXml(txtAsset.text);
		
		foreach (XmlNode xmlMission in xmlDoc.DocumentElement.ChildNodes)
		{
			sMissionAction mission = new sMissionAction();
			mission.id = int.Parse(xmlMission.Attributes["id"].InnerText);
			parsePhase(xmlMission, mission);
			RunTimeData.MissionAction.Add(mission);
		}
	}
	
	private void parsePhase(XmlNode missionNode, sMissionAction mission)
	{
		mission.phases = new List<sMissionDetails>();
		
		foreach (XmlNode phase in missionNode)
		{
			sMissionDetails phaseDetails = new sMissionDetails();
			phaseDetails.id = int.Parse(phase.Attributes["id"].InnerText);
			phaseDetails.dialStart = new List<sDialMission>();
			phaseDetails.dialEnd = new List<sDialMission>();
			foreach (XmlNode phaseContent in phase)
			{
				switch (phaseContent.Name)
				{
				case "deck":
					parseDeck(phaseContent, phaseDetails);
					break;
				case "board":
					parseBoard(phaseContent, phaseDetails);
					break;
				case "dial":
					parseDial(phaseContent, phaseDetails);
					break;
				}
			}
			mission.phases.Add(phaseDetails);
		}
	}

	private void parseDeck(XmlNode deckNode, sMissionDetails missionDetail)
	{
		int i = 0;
		// The opponent deck has five slots, filled in node order; fewer cards leave trailing
		// zeros.
		missionDetail.IAdeck = new int[5];
		foreach (XmlNode card in deckNode)
		{
			missionDetail.IAdeck[i++] = int.Parse(card.InnerText);
		}
	}

	private void parseBoard(XmlNode boardNode, sMissionDetails missionDetail)
	{
		missionDetail.idResource= int.Parse(boardNode.Attributes["resource"].InnerText);
		// Only predef "1" builds a board. Any other value sets boardPredef to false and leaves
		// board unassigned.
		if (boardNode.Attributes["predef"].InnerText == "1")
		{
			missionDetail.board = new int[SlotManager.ROWS, SlotManager.COLUMNS];
			for (int i1 = 0 ; i1 < SlotManager.ROWS ; i1++)
			{
				for (int i2 = 0 ; i2 < SlotManager.COLUMNS ; i2++)
				{
					missionDetail.board[i1, i2] = 0;
				}
			}
			missionDetail.boardPredef = true;
			// On lit en ligne et pas en colonne
			foreach (XmlNode card in boardNode)
			{
				// XML coordinates count from 1, so x = 1, y = 2 writes board[0, 1]. x picks the
				// row dimension, and unlisted cells stay 0.
				int x = int.Parse(card.Attributes["x"].InnerText) - 1;
				int y = int.Parse(card.Attributes["y"].InnerText) - 1;
				missionDetail.board[x, y] = int.Parse(card.InnerText);
			}
		}
		else
			missionDetail.boardPredef = false;
	}
	
	private void parseDial(XmlNode dialNode, sMissionDetails missionDetail)
	{
		// Any type other than "start" goes to the end dialogue.
		if (dialNode.Attributes["type"].InnerText.Equals("start"))
		{
			parseDialContent(dialNode, missionDetail.dialStart);
		}
		else
		{
			parseDialContent(dialNode, missionDetail.dialEnd);
		}
	}

	private void parseDialContent(XmlNode dialNode, List<sDialMission> dialContent)
	{
		foreach (XmlNode perso in dialNode)
		{
			parsePerso(perso, dialContent);
		}
	}

	/// <summary>
	/// Each character node becomes one dialogue entry holding its name, its sprite name and its
	/// lines in order.
	/// </summary>
	private void parsePerso(XmlNode persoNode, List<sDialMission> dialContent)
	{
		sDialMission dialMission = new sDialMission();
		dialMission.line = new List<string>();
		dialMission.characterName = persoNode.Attributes["name"].InnerText;
		dialMission.spriteName = persoNode.Attributes["spritename"].InnerText;
		foreach (XmlNode line in persoNode)
		{
			dialMission.line.Add(line.InnerText);
		}
		dialContent.Add(dialMission);
	}

	private string getLocalizatedXMLFile()
	{
		switch (Application.systemLanguage)
		{
		case SystemLanguage.French:
			return "XML/MissionActionFR";
		default:
			return "XML/MissionAction";
		}
	}
}
