/*
 * Parses the tutorial XML, picked from Resources by system language, into one sTuto per child of
 * the root element and appends each to RunTimeData.TutoList. Each child of a phase is dispatched
 * by name. The dial, put, playerput and screenclear nodes each append an entry to the phase's
 * action list, so action order follows document order. Their payloads go into separate lists
 * (dial, IAPut, playerPut) that keep the same relative order. The deck and board nodes fill fixed
 * arrays instead.
 */
using System.Xml;
using UnityEngine;
using System.Collections.Generic;

public class XMLLoadTuto : IXMLDataRead
{
    public void Load ()
    {
        XmlDocument doc = new XmlDocument ();
        // If the resource is missing, Resources.Load returns null, so reading text throws here.
        doc.LoadXml ( ((TextAsset)Resources.Load (getLocalizatedXMLFile ())).text);
        
        sTuto tuto;
        foreach (XmlNode phase in doc.DocumentElement.ChildNodes)
        {
            tuto = new sTuto ();
            tuto.action = new List<sTuto.eAction>();
            tuto.dial = new List<List<string>>();
            tuto.IAPut = new List<string> ();
            tuto.playerPut = new List<string>();
            // Every phase needs a numeric id attribute, or int.Parse throws.
            tuto.id = int.Parse (phase.Attributes["id"].InnerText);

            foreach (XmlNode item in phase)
            {
                identifyNode (item, tuto);
            }

            RunTimeData.TutoList.Add (tuto);
        }
    }

    private void identifyNode (XmlNode item, sTuto tutoPhase)
    {
        // Node names not listed here are ignored without error.
        switch (item.Name)
        {
            case "deck":
                loadDeck (item, tutoPhase);
                break;
            case "board":
                loadBoard (item, tutoPhase);
                break;
            case "dial":
                addDial (item, tutoPhase);
                break;
            case "put":
                addIAPut (item, tutoPhase);
                break;
            case "playerput":
                addPlayerPut (item, tutoPhase);
                break;
            case "screenclear":
                tutoPhase.action.Add (sTuto.eAction.SCREENSCLEAR);
                break;
        }
    }

    private void loadDeck (XmlNode item, sTuto tutoPhase)
    {
        int index = 0;
        // The deck holds at most five cards; slots not listed in the XML stay 0.
        tutoPhase.card = new int[5];
        foreach (XmlNode card in item)
            tutoPhase.card[index++] = int.Parse (card.InnerText);
    }

    private void loadBoard (XmlNode item, sTuto tutoPhase)
    {
        initBoard (tutoPhase);

        int x;
        int y;
        foreach (XmlNode card in item)
        {
            x = int.Parse (card.Attributes["x"].InnerText);
            y = int.Parse (card.Attributes["y"].InnerText);
            // XML coordinates are 1-based, with x indexing rows and y columns; for example, x=1,
            // y=2 writes board[0,1].
            tutoPhase.board[x - 1, y - 1] = int.Parse (card.InnerText);
        }
    }

    private void addDial (XmlNode item, sTuto tutoPhase)
    {
        List<string> dialSet = new List<string>();
        tutoPhase.action.Add (sTuto.eAction.DIAL);

        foreach (XmlNode dial in item)
        {
            dialSet.Add (dial.InnerText);
        }

        tutoPhase.dial.Add (dialSet);
    }

    private void addIAPut (XmlNode item, sTuto tutoPhase)
    {
        tutoPhase.action.Add (sTuto.eAction.IAPUT);
        // The placement is stored as one space-separated string of raw attribute text and card
        // value, for example "2 3 14", without being parsed here.
        string actionData = item.Attributes["x"].InnerText + " " + item.Attributes["y"].InnerText + " " + item.InnerText;
        tutoPhase.IAPut.Add (actionData);
    }

    private void addPlayerPut (XmlNode item, sTuto tutoPhase)
    {
        tutoPhase.action.Add(sTuto.eAction.PLAYERPUT);
        // Uses the same "x y value" layout as the AI placements.
        string actionData = item.Attributes["x"].InnerText + " " + item.Attributes["y"].InnerText + " " + item.InnerText;
        tutoPhase.playerPut.Add(actionData);
    }
    
    private void initBoard (sTuto tutoPhase)
    {
        // Any cell not named in the board node keeps the value 0.
        tutoPhase.board = new int[SlotManager.ROWS, SlotManager.COLUMNS];
        for (int i = 0; i < SlotManager.ROWS; i++)
            for (int j = 0; j < SlotManager.COLUMNS; j++)
                tutoPhase.board[i, j] = 0;
    }

	private string getLocalizatedXMLFile()
	{

        // French systems get TutorialFR, and every other language falls back to the default file.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.French:
                return "XML/TutorialFR";

            default:
                return "XML/Tutorial";
        }
	}
}
