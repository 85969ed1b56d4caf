/*
 * Drives the scrolling main menu background. Each frame it shifts this ground strip left and moves
 * the Oxy object. It also spawns trees and clouds from the MainMenu pool at distance intervals
 * measured by the same per-frame step of NMMCore.Speed times Time.deltaTime. Spawned objects get a
 * depth by size and the night tint when NMMTouchToStart.IsNight is set.
 */
using UnityEngine;

public class NMMScrollGround : MonoBehaviour
{
	/// <summary>
	/// Distance scrolled since the last snap back; it stays below about 327 plus one frame's step.
	/// </summary>
	private float _adjustement = 0;
		
	// TREE
	public Transform PanelTree;
	/// <summary>
	/// Oxy scrolls only while _oxyScrolling is true. It stops past the left bound until a large
	/// tree spawn sets the flag again.
	/// </summary>
	public Transform Oxy;
	/// <summary>
	/// Tree and cloud state: the distance to the next spawn, the distance covered so far, and the
	/// last kind spawned, so that the same kind is never spawned twice in a row.
	/// </summary>
	private float t_NextDistance = 0;
	private float t_CurrentDistance = 0;
	private float t_lastTree = 0;
	private bool _oxyScrolling = true;
	
    // CLOUD
    public Transform PanelCloud;
    private float c_NextDistance = 0;
    private float c_CurrentDistance = 0;
    private float c_lastCloud = 0;
	
	void Update()
	{
		_adjustement += NMMCore.Speed * Time.deltaTime;
		// Snapping right by 327 minus this frame's step keeps the strip within one 327-unit
		// period. With Speed 400 and a 0.02 s frame the step is 8; after 41 frames the total is
		// 328, so x gains 319 and the total drops to 1.
		if (_adjustement > 327)
		{
			float temp = 327 - NMMCore.Speed * Time.deltaTime;
			transform.localPosition = new Vector3(transform.localPosition.x + temp, transform.localPosition.y, transform.localPosition.z);
			_adjustement -= 327;
		}
		else
		{
			transform.localPosition = new Vector3(transform.localPosition.x - NMMCore.Speed * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
		}
		
		OxyAction();
		TreeSpawner();
		CloudSpawner();
	}
	
	void OxyAction()
	{
		if (!_oxyScrolling)
			return;
		
		// The bound is 1536 times the screen width over height times 1.3, matching the spawn point
		// used for trees.
		if (Oxy.localPosition.x < -(1536 * ((Screen.width / Screen.height) * 1.3f)))
		{
			_oxyScrolling = false;	
		}
		else
		{
			Oxy.localPosition = new Vector3(Oxy.localPosition.x - NMMCore.Speed * Time.deltaTime, Oxy.localPosition.y, Oxy.localPosition.z);
		}
	}
	
	void TreeSpawner()
	{
		t_CurrentDistance += NMMCore.Speed * Time.deltaTime;
		// t_NextDistance starts at 0, so the first Update spawns a tree at once. Later gaps are
		// between 300 and 800 units.
		if (t_CurrentDistance >= t_NextDistance)
		{
			t_NextDistance = Random.Range(300f, 800f);
			t_CurrentDistance = 0;
			int i = 0;
			do
			{
				// The integer Random.Range excludes its maximum, so i is 1, 2 or 3. The loop
				// redraws until i differs from the previous kind.
				i = Random.Range(1, 4);
			} while (i == t_lastTree);
			
			t_lastTree = i;
			int z = 0;
			string prefabName = string.Empty;
			switch (i)
			{
			case 1:
				prefabName = "LargeTree";
				break;
			case 2:
				prefabName = "MediumTree";
				// Medium and small trees get z 10 and 20, while large trees stay at 0.
				z = 10;
				break;
			case 3:
				prefabName = "SmallTree";
				z = 20;
				break;
			}
			
			
			GameObject tree = NGUITools.AddChild(PanelTree.gameObject, PoolManager.Pools["MainMenu"].prefabs[prefabName].gameObject);
			float translation = 1536 * ((Screen.width / Screen.height) * 1.3f);
			if (i == 1)
			{
				// Only a large tree can move Oxy, with a 1 in 10 chance, to the right bound at
				// height 463. Any large tree restarts Oxy's scrolling.
				if (Random.Range(0, 10) == 5)
				{
					Oxy.localPosition = new Vector3(translation, 463, Oxy.transform.localPosition.z);
				}
				_oxyScrolling = true;
			}
			
			tree.transform.localPosition = new Vector3(translation, 0, z);
		    if (NMMTouchToStart.IsNight)
		    {
		        foreach(UISprite sprite in tree.GetComponentsInChildren<UISprite>())
		        {
		            sprite.color = NMMTouchToStart.NightBlue;    
		        }
		    }
		}
	}
	
	
	void CloudSpawner()
	{
		c_CurrentDistance += NMMCore.Speed * Time.deltaTime;
		if (c_CurrentDistance >= c_NextDistance)
		{
			// Clouds work like trees, but with gaps of 1500 to 3000 units and a spawn x of twice
			// the screen width.
			c_NextDistance = Random.Range(1500f, 3000f);
			c_CurrentDistance = 0;
			int i = 0;
			do
			{
				i = Random.Range(1, 4);
			} while (i == c_lastCloud);
			
			c_lastCloud = i;
			int z = 0;
			string prefabName = string.Empty;
			switch (i)
			{
			case 1:
				prefabName = "LargeCloud";
				break;
			case 2:
				prefabName = "MediumCloud";
				z = 10;
				break;
			case 3:
				prefabName = "SmallCloud";
				z = 20;
				break;
			}
			
			
			GameObject cloud = NGUITools.AddChild(PanelCloud.gameObject, PoolManager.Pools["MainMenu"].prefabs[prefabName].gameObject);
			cloud.transform.localPosition = new Vector3(Screen.width * 2f, 0, z);

		    if (NMMTouchToStart.IsNight)
		    {
		        foreach(UISprite sprite in cloud.GetComponentsInChildren<UISprite>())
		        {
		            sprite.color = NMMTouchToStart.NightBlue;    
		        }
		    }
		}
	}
}
