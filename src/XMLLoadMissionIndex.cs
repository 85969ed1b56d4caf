/*
 * Loads the mission list from a bundled XML file into RunTimeData.MissionIndex, using the French
 * file on French systems. Name and block come from attributes; title, description, reward and
 * stages come from child elements, and unknown elements are skipped.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class XMLLoadMissionIndex : IXMLDataRead 
{
	public void Load()
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		
		TextAsset txtAsset = (TextAsset)Resources.Load(getLocalizatedXMLFile());
		xmlDoc.LoadXml(txtAsset.text);
		
		foreach (XmlNode mission in xmlDoc.DocumentElement.ChildNodes)
		{
			sMissionIndex newMission = new sMissionIndex();
			newMission.name = mission.Attributes["name"].InnerText;
			newMission.block = int.Parse(mission.Attributes["block"].InnerText);
			loadNode(mission, newMission);
			RunTimeData.MissionIndex.Add(newMission);
		}
	}

	private void loadNode(XmlNode missionNode, sMissionIndex newMission)
	{
		// A repeated element overwrites the earlier value, and a second stages element replaces
		// the whole stage list.
		foreach (XmlNode node in missionNode)
		{
			switch (node.Name)
			{
			case "titre":
				newMission.title = node.InnerText;
				break;
			case "description":
				newMission.description = node.InnerText;
				break;
			case "reward":
				loadReward(node, newMission);
				break;
			case "stages":
				loadStageNode(node, newMission);
				break;
			}
		}
	}

	private void loadReward(XmlNode node, sMissionIndex newMission)
	{
		// The reward type and amount are both kept as text, not parsed.
		newMission.typeReward = node.Attributes["type"].InnerText;
		newMission.nbReward = node.InnerText;
	}

	private void loadStageNode(XmlNode stagesNode, sMissionIndex newMission)
	{
		newMission.listStage = new List<sStage>();

		// Each stage keeps its id and block attributes and uses its text as its title.
		foreach (XmlNode stageNode in stagesNode.ChildNodes)
		{
			sStage stage = new sStage();
			stage.id = int.Parse(stageNode.Attributes["id"].InnerText);
			stage.block = int.Parse(stageNode.Attributes["block"].InnerText);
			stage.title = stageNode.InnerText;
			newMission.listStage.Add(stage);
		}
	}

	private string getLocalizatedXMLFile()
	{
		switch (Application.systemLanguage)
		{
		case SystemLanguage.French:
			return "XML/MissionsFR";
		default:
			return "XML/Missions";
		}
	}
}
