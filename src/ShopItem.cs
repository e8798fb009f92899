/*
 * Record of one shop entry's type, ID, count and bought flag, saved as three Int32 values and a
 * Boolean in the order Load reads them.
 */
using UnityEngine;

using System.IO;
public class ShopItem  {
	public int Type;
	public int ID;
	public int num;

	public bool bBuy = false;
	public ShopItem()
	{
	}
	public void Save(BinaryWriter w)
	{
		w.Write (Type);
		w.Write (ID);
		w.Write (num);
		w.Write (bBuy);
	}
	public void Load(BinaryReader r)
	{
		Type = r.ReadInt32 ();
		ID = r.ReadInt32 ();
		num = r.ReadInt32 ();
		bBuy = r.ReadBoolean ();
	}
}
