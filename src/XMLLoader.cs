/*
 * Builds a fixed list of XML readers and runs their Load methods in insertion order; InitLoader
 * must run before LoadData, which otherwise iterates a null list.
 */
using UnityEngine;
using System.Collections.Generic;

public class XMLLoader : ILoader 
{
    private List<IXMLDataRead> _loaders;

	public XMLLoader()
	{}

	public void InitLoader()
	{
		_loaders = new List<IXMLDataRead>();

		_loaders.Add(new XMLLoadAllCard());
        _loaders.Add(new XMLLoadProducts());
		_loaders.Add(new XMLLoadMissionIndex());
        _loaders.Add(new XMLLoadTuto());
		_loaders.Add(new XMLLoadMissionAction());
		_loaders.Add(new XMLLoadAchievement());
	}

	public void LoadData()
	{
		foreach(var loader in _loaders)
			loader.Load();
	}
}
