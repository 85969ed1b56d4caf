/*
 * Keeps the tk2dTextMesh on this object showing RunTimeData.Money. It rewrites and commits the
 * text only on frames where the money differs from _last.
 */
using UnityEngine;

// Diplay current money allow to buy in the market.
public class MoneyDisplay : Entity 
{
    #region "Private members"
    private uint _last;
    private tk2dTextMesh _text;
	#endregion

    #region "Protected virtual methods"
    protected override void Start()
	{
		_text = transform.GetComponent<tk2dTextMesh>();
		Maj();
    }
	
	protected override void Update()
	{
		if (_last != RunTimeData.Money)
		{
			Maj();
		}
	}
	#endregion

    #region "Private methods"
    private void Maj()
	{
		_last = RunTimeData.Money;
		_text.text = _last.ToString();
		_text.Commit();
	}
	
	#endregion
}
