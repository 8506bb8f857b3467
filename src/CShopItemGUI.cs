/*
 * A shop row for one in-app product. Pressing Get logs an iapFunnel event with the product as its
 * Action, then asks the shop screen to get it.
 */
using UnityEngine;
using System.Collections.Generic;
using Melnofen;

public class CShopItemGUI : CInteractionBase
{
	public CInApps.Products _Product;
	
	public TextMesh _Label;
	
	public TextMesh _Price;
	
	public TextMesh _Info;
	
	public FUIButton _GetButton;
	
	public void OnGetPress()
	{
		Dictionary<string, System.Object> parameters = new Dictionary<string, System.Object>();
       parameters.Add("Action", _Product);
		Analytics.SendEvent("iapFunnel", parameters);
		_GameLogic._ShopScreen.OnGetCoins(_Product);
	}
}
