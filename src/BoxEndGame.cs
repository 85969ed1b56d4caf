/*
 * End-game box that, each time it is shown or hidden, copies the sprite ids of the scene's two
 * player images and three round markers onto its own copies.
 */
using UnityEngine;

public class BoxEndGame : BoxManager
{
	public BoxEndGame(string gameObjectName) : base(gameObjectName)
	{}

	protected override void setDataBox()
	{
		// The source objects are found by name and must exist in the scene.
		_myBox.transform.FindChild("PlayerImg1B").GetComponent<tk2dSprite>().spriteId = GameObject.Find("PlayerImg1").GetComponent<tk2dSprite>().spriteId;
		_myBox.transform.FindChild("PlayerImg2B").GetComponent<tk2dSprite>().spriteId = GameObject.Find("PlayerImg2").GetComponent<tk2dSprite>().spriteId;
		_myBox.transform.FindChild("Round0B").GetComponent<tk2dSprite>().spriteId = GameObject.Find("Round0").GetComponent<tk2dSprite>().spriteId;
		_myBox.transform.FindChild("Round1B").GetComponent<tk2dSprite>().spriteId = GameObject.Find("Round1").GetComponent<tk2dSprite>().spriteId;
		_myBox.transform.FindChild("Round2B").GetComponent<tk2dSprite>().spriteId = GameObject.Find("Round2").GetComponent<tk2dSprite>().spriteId;
	}
}
