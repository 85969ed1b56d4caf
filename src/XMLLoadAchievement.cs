/*
 * Builds RunTimeData.AchievementList from a bundled XML resource, choosing the French file when
 * the system language is French. Load turns each top-level node into a category and
 * parseAchievement turns each child into an achievement. parseProprieties and parseReward then
 * fill its fields from the child elements. Nothing is cleared first, so each call appends to the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class XMLLoadAchievement : IXMLDataRead 
{
	public void Load()
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		TextAsset txtAsset = (TextAsset)Resources.Load(getLocalizatedXMLFile());

		xmlDoc.LoadXml(txtAsset.text);
		foreach (XmlNode categoryNode in xmlDoc.DocumentElement.ChildNodes)
		{
			sAchievementCategory newCategory = new sAchievementCategory();
			// A name outside the five known ones leaves category at its default value.
			switch(categoryNode.Attributes["name"].InnerText)
			{
			case "Missions":
				newCategory.category = sAchievementCategory.eCategory.MISSIONS;
				break;
			case "Battles":
				newCategory.category = sAchievementCategory.eCategory.BATTLES;
				break;
			case "Shop":
				newCategory.category = sAchievementCategory.eCategory.SHOP;
				break;
			case "Cards":
				newCategory.category = sAchievementCategory.eCategory.CARDS;
				break;
			case "Social":
				newCategory.category = sAchievementCategory.eCategory.SOCIAL;
				break;
			}
			newCategory.achievementList = new List<sAchievement>();
			parseAchievement(categoryNode, newCategory);
			RunTimeData.AchievementList.Add(newCategory);
		}
	}

	private void parseAchievement(XmlNode categoryNode, sAchievementCategory category)
	{
		foreach (XmlNode achievement in categoryNode)
		{
			sAchievement newAchievement = new sAchievement();
			newAchievement.id = int.Parse(achievement.Attributes["id"].InnerText);
			// Only the exact text "1" marks an achievement as hidden.
			newAchievement.hidden = achievement.Attributes["hidden"].InnerText.Equals("1");
			parseProprieties(achievement, newAchievement);
			category.achievementList.Add(newAchievement);
		}
	}
	
	private void parseProprieties(XmlNode achievNode, sAchievement achievement)
	{
		// Unknown element names are skipped, so those fields stay unset.
		foreach(XmlNode propriety in achievNode)
		{
			switch (propriety.Name)
			{
			case "name":
				achievement.name = propriety.InnerText;
				break;
			case "reward":
				parseReward(propriety, achievement);
				break;
			case "points":
				achievement.val = int.Parse(propriety.InnerText);
				break;
			case "description":
				achievement.descr = propriety.InnerText;
				break;
			case "gamecenterid":
				achievement.gamecenterid = propriety.InnerText;
				break;
			}
		}
	}
	
	private void parseReward(XmlNode rewardNode, sAchievement achievement)
	{
		// The reward amount or card is kept as raw text. An unknown type attribute leaves
		// rewardType at its default.
		achievement.rewardValue = rewardNode.InnerText;
		switch (rewardNode.Attributes["type"].InnerText)
		{
		case "card":
			achievement.rewardType = sAchievement.eReward.CARD;
			break;
		case "coin":
			achievement.rewardType = sAchievement.eReward.COIN;
			break;
		case "token":
			achievement.rewardType = sAchievement.eReward.TOKEN;
			break;
		}
	}

	private string getLocalizatedXMLFile()
	{
		switch (Application.systemLanguage)
		{
		case SystemLanguage.French:
			return "XML/AchievementsFR";
		default:
			return "XML/Achievements";
		}
	}
}
