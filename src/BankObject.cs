/*
 * Serializable bank offer data: enum, sprite, two amounts, badge flags.
 */
using UnityEngine;

[System.Serializable]
public class BankObject
{
	public BankItemEnum bankenum;
	public Sprite MoneyTexture;
	public int FakeCurrency;
	public int RealCurrency;
	public bool BigSale;
	public bool MostPopular;
}
